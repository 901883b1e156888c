/*
 * Implements a Windows Forms dialog that edits a recording configuration: file location, time
 * limit, raw-data flag, subject details, a key/value comment grid and session text. Init must run
 * first: it binds the dialog to its component and loads the subject and session name fields. The
 * Shown handler then loads the remaining settings and decodes the stored comment into grid rows.
 * The OK handler checks mandatory fields for non-administrators, writes every control back into
 * the configuration, and calls Configure. The comment grid can also be loaded from and saved to a
 * text file that holds alternating key and value lines.
 */
using System;
using System.Drawing;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using System.IO;
using FendaRel;


namespace IoHdf5GComponent {
  public partial class IoConfigurationDialog : GComponentForm {
    /// <summary>
    /// Set only by Init; the Shown and OK handlers dereference it, so Init has to run before the
    /// dialog is shown.
    /// </summary>
    private IoGComponent m_IoGComponent = null; 

    /// <summary>
    /// Set by m_DayOfBirth_ValueChanged and cleared at the end of Init. The OK handler treats an
    /// unchanged date as a missing date of birth when that field is mandatory.
    /// </summary>
    private bool m_DayOfBirthValueChanged = false;
    /// <summary>
    /// Autocomplete sources for the name and session text boxes, filled by UpdateHistory.
    /// </summary>
    private AutoCompleteStringCollection m_LastNameHistory;
    private AutoCompleteStringCollection m_FirstNameHistory;
    private AutoCompleteStringCollection m_SessionHistory;

    public IoConfigurationDialog() {
      // If construction fails, the form is disposed before the exception is rethrown, so a
      // half-built form does not keep its controls alive.
      try { 
        //
        // Required by the Win Forms Designer
        //       
        this.InitializeComponent();

        this.m_LastNameHistory = new AutoCompleteStringCollection();
        this.m_FirstNameHistory = new AutoCompleteStringCollection();
        this.m_SessionHistory = new AutoCompleteStringCollection();

        m_LastName.AutoCompleteCustomSource = m_LastNameHistory;
        m_FirstName.AutoCompleteCustomSource = m_FirstNameHistory;
        m_Session.AutoCompleteCustomSource = m_SessionHistory;
        // Sets a default birth date; assigning it also fires ValueChanged, and Init clears the
        // flag that this sets.
        DateTime date = new DateTime(1900,1,1);

        m_DayOfBirth.Value = date;
      } catch {
        this.Dispose();
        throw;
      }
    }

    System.Windows.Forms.NumericUpDown m_Hours;
    System.Windows.Forms.NumericUpDown m_Minutes;
    System.Windows.Forms.CheckBox m_EnableMaxTime;
    System.Windows.Forms.FolderBrowserDialog m_DefaultPathDialog;
    System.Windows.Forms.DataGridView m_Comment;

    System.Windows.Forms.DataGridViewTextBoxColumn m_Key;
    System.Windows.Forms.DataGridViewTextBoxColumn m_Value;

    System.Windows.Forms.OpenFileDialog m_LoadCommentDialog;
    System.Windows.Forms.SaveFileDialog m_SaveCommentDialog;
    System.Windows.Forms.Button m_LoadComment;
    System.Windows.Forms.TextBox m_FirstName;
    System.Windows.Forms.TextBox m_LastName;
    System.Windows.Forms.DateTimePicker m_DayOfBirth;

    System.Windows.Forms.TextBox m_Filename;
    System.Windows.Forms.TextBox m_DefaultPath;
    System.Windows.Forms.CheckBox m_RawdataRecording;
    System.Windows.Forms.TextBox m_Session;
    System.Windows.Forms.TextBox m_Run;
    System.Windows.Forms.NumericUpDown m_ReplaySpeed;

    System.Windows.Forms.CheckBox m_LastNameCheckBox;
    System.Windows.Forms.CheckBox m_DayOfBirthCheckBox;
    System.Windows.Forms.CheckBox m_FirstNameCheckBox;
    System.Windows.Forms.CheckBox m_SessionCheckBox;
    System.Windows.Forms.Label m_FirstNameMandatoryLabel;
    System.Windows.Forms.Label m_DayOfBirthNameMandatoryLabel;
    System.Windows.Forms.Label m_LastNameMandatoryLabel;
    System.Windows.Forms.Label m_SessionMandatoryLabel;
    System.Windows.Forms.Button m_OkButton;

    // Required by the Win Forms Designer
    private System.ComponentModel.Container components = null;

    public override void Init() {
      m_IoGComponent = TargetGComponent as IoGComponent;
      IoConfiguration c = m_IoGComponent.GetConfiguration() as IoConfiguration;

      m_Session.Text = c.SessionDescription.Comment;
      m_FirstName.Text = c.SubjectDescription.FirstName;
      m_LastName.Text = c.SubjectDescription.LastName;
      DateTime birtday = c.SubjectDescription.DayOfBirth;
      // An unknown birth date (DateTime(0), e.g. of a converted file) lies before MinDate.
      if (birtday >= m_DayOfBirth.MinDate)
        m_DayOfBirth.Value = birtday;
      // Assigning the loaded date fires ValueChanged, so the flag is reset here; only a later edit
      // by the user counts as entering a date.
      m_DayOfBirthValueChanged = false;
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    protected override void Dispose( bool disposing ) {
      try {
        if (disposing) {
          if (components != null) {
            components.Dispose();
          }
        }
      } finally {
        // Runs in finally, so the base form is disposed even if disposing the components throws.
        base.Dispose( disposing );
      }
    }

    bool isPathValid() {
      return true;
    }

    /// <summary>
    /// Shows the checkboxes that choose which fields are mandatory and hides the red marker labels
    /// while those choices are edited.
    /// </summary>
    void SetAdministratorMode() {
      m_LastNameCheckBox.Visible = true;
      m_FirstNameCheckBox.Visible = true;
      m_DayOfBirthCheckBox.Visible = true;
      m_SessionCheckBox.Visible = true;
      m_LastNameMandatoryLabel.Visible = false;
      m_FirstNameMandatoryLabel.Visible = false;
      m_DayOfBirthNameMandatoryLabel.Visible = false;
      m_SessionMandatoryLabel.Visible = false;
    }

    /// <summary>
    /// Hides the choice checkboxes and shows a red marker only beside each field whose checkbox is
    /// checked.
    /// </summary>
    void SetUserMode() {
      m_LastNameCheckBox.Visible = false;
      m_FirstNameCheckBox.Visible = false;
      m_DayOfBirthCheckBox.Visible = false;
      m_SessionCheckBox.Visible = false;
      m_LastNameMandatoryLabel.Visible = false;
      m_FirstNameMandatoryLabel.Visible = false;
      m_DayOfBirthNameMandatoryLabel.Visible = false;
      m_SessionMandatoryLabel.Visible = false;

      if (m_LastNameCheckBox.Checked)
        m_LastNameMandatoryLabel.Visible = true;
      if (m_FirstNameCheckBox.Checked)
        m_FirstNameMandatoryLabel.Visible = true;
      if (m_DayOfBirthCheckBox.Checked)
        m_DayOfBirthNameMandatoryLabel.Visible = true;
      if (m_SessionCheckBox.Checked)
        m_SessionMandatoryLabel.Visible = true;
    }

    /// <summary>
    /// Adds each non-empty text to its autocomplete list. A first name is added only if it is not
    /// already listed; last names and sessions are added on every call.
    /// </summary>
    void UpdateHistory() {
      if (m_FirstName.Text != String.Empty)
        if (!m_FirstNameHistory.Contains(m_FirstName.Text))
          m_FirstNameHistory.Add(m_FirstName.Text);
      if (m_LastName.Text != String.Empty)
        m_LastNameHistory.Add(m_LastName.Text);
      if (m_Session.Text != String.Empty)
        m_SessionHistory.Add(m_Session.Text);
    }

    #region Windows Forms Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      this.m_Hours = new System.Windows.Forms.NumericUpDown();
      this.m_Minutes = new System.Windows.Forms.NumericUpDown();
      this.m_EnableMaxTime = new System.Windows.Forms.CheckBox();
      this.m_FirstNameMandatoryLabel = new System.Windows.Forms.Label();
      this.m_DayOfBirthNameMandatoryLabel = new System.Windows.Forms.Label();
      this.m_LastNameMandatoryLabel = new System.Windows.Forms.Label();
      this.m_DayOfBirthCheckBox = new System.Windows.Forms.CheckBox();
      this.m_FirstNameCheckBox = new System.Windows.Forms.CheckBox();
      this.m_LastNameCheckBox = new System.Windows.Forms.CheckBox();
      this.m_Comment = new System.Windows.Forms.DataGridView();
      this.m_Key = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.m_Value = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.m_LoadComment = new System.Windows.Forms.Button();
      this.m_FirstName = new System.Windows.Forms.TextBox();
      this.m_LastName = new System.Windows.Forms.TextBox();
      this.m_DayOfBirth = new System.Windows.Forms.DateTimePicker();
      this.m_SessionMandatoryLabel = new System.Windows.Forms.Label();
      this.m_SessionCheckBox = new System.Windows.Forms.CheckBox();
      this.m_Session = new System.Windows.Forms.TextBox();
      this.m_Run = new System.Windows.Forms.TextBox();
      this.m_RawdataRecording = new System.Windows.Forms.CheckBox();
      this.m_Filename = new System.Windows.Forms.TextBox();
      this.m_DefaultPath = new System.Windows.Forms.TextBox();
      this.m_ReplaySpeed = new System.Windows.Forms.NumericUpDown();
      this.m_OkButton = new System.Windows.Forms.Button();
      this.m_DefaultPathDialog = new System.Windows.Forms.FolderBrowserDialog();
      this.m_LoadCommentDialog = new System.Windows.Forms.OpenFileDialog();
      this.m_SaveCommentDialog = new System.Windows.Forms.SaveFileDialog();
      System.Windows.Forms.GroupBox group_box_recording_time;
      System.Windows.Forms.GroupBox group_box_subject_data;
      System.Windows.Forms.Button button_cancel;
      System.Windows.Forms.Button buttonDefaultPath;
      System.Windows.Forms.Label label_replay_speed;
      System.Windows.Forms.GroupBox group_box_session_data;
      System.Windows.Forms.GroupBox group_box_recording_settings;
      System.Windows.Forms.GroupBox group_box_replay_settings;
      group_box_recording_time = new System.Windows.Forms.GroupBox();
      System.Windows.Forms.Label label_minutes = new System.Windows.Forms.Label();
      System.Windows.Forms.Label label_hours = new System.Windows.Forms.Label();
      group_box_subject_data = new System.Windows.Forms.GroupBox();
      System.Windows.Forms.Button save_comment = new System.Windows.Forms.Button();
      button_cancel = new System.Windows.Forms.Button();
      buttonDefaultPath = new System.Windows.Forms.Button();
      System.Windows.Forms.Label label_comment = new System.Windows.Forms.Label();
      System.Windows.Forms.Label label_birthday = new System.Windows.Forms.Label();
      System.Windows.Forms.Label label_first_name = new System.Windows.Forms.Label();
      System.Windows.Forms.Label label_last_name = new System.Windows.Forms.Label();
      System.Windows.Forms.Label label_path = new System.Windows.Forms.Label();
      System.Windows.Forms.Label label_filename = new System.Windows.Forms.Label();
      label_replay_speed = new System.Windows.Forms.Label();
      group_box_session_data = new System.Windows.Forms.GroupBox();
      System.Windows.Forms.Label label_run = new System.Windows.Forms.Label();
      System.Windows.Forms.Label label_session = new System.Windows.Forms.Label();
      group_box_recording_settings = new System.Windows.Forms.GroupBox();
      group_box_replay_settings = new System.Windows.Forms.GroupBox();
      group_box_recording_time.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.m_Hours)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_Minutes)).BeginInit();
      group_box_subject_data.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.m_Comment)).BeginInit();
      group_box_session_data.SuspendLayout();
      group_box_recording_settings.SuspendLayout();
      group_box_replay_settings.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.m_ReplaySpeed)).BeginInit();
      this.SuspendLayout();
      // 
      // button_cancel
      // 
      button_cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      button_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      button_cancel.Location = new System.Drawing.Point(313, 529);
      button_cancel.Name = "button_cancel";
      button_cancel.Size = new System.Drawing.Size(75, 23);
      button_cancel.TabIndex = 18;
      button_cancel.Text = "Cancel";
      button_cancel.UseVisualStyleBackColor = true;
      button_cancel.Click += new System.EventHandler(this.buttonCancelClick);
      // 
      // buttonDefaultPath
      // 
      buttonDefaultPath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      buttonDefaultPath.Location = new System.Drawing.Point(359, 9);
      buttonDefaultPath.Name = "default_path";
      buttonDefaultPath.Size = new System.Drawing.Size(75, 23);
      buttonDefaultPath.TabIndex = 2;
      buttonDefaultPath.Text = "Browse";
      buttonDefaultPath.UseVisualStyleBackColor = true;
      buttonDefaultPath.Click += new System.EventHandler(this.defaultPathButtonClick);
      // 
      // group_box_recording_time
      // 
      group_box_recording_time.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      group_box_recording_time.Controls.Add(label_minutes);
      group_box_recording_time.Controls.Add(label_hours);
      group_box_recording_time.Controls.Add(this.m_Hours);
      group_box_recording_time.Controls.Add(this.m_Minutes);
      group_box_recording_time.Controls.Add(this.m_EnableMaxTime);
      group_box_recording_time.Location = new System.Drawing.Point(17, 88);
      group_box_recording_time.Name = "group_box_recording_time";
      group_box_recording_time.Size = new System.Drawing.Size(483, 55);
      group_box_recording_time.TabIndex = 2;
      group_box_recording_time.TabStop = false;
      group_box_recording_time.Text = "Recording Time";
      // 
      // label_minutes
      // 
      label_minutes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      label_minutes.AutoSize = true;
      label_minutes.Location = new System.Drawing.Point(315, 25);
      label_minutes.Name = "label_minutes";
      label_minutes.Size = new System.Drawing.Size(44, 13);
      label_minutes.TabIndex = 6;
      label_minutes.Text = "Minutes";
      // 
      // label_hours
      // 
      label_hours.Anchor = System.Windows.Forms.AnchorStyles.Top;
      label_hours.AutoSize = true;
      label_hours.Location = new System.Drawing.Point(191, 25);
      label_hours.Name = "label_hours";
      label_hours.Size = new System.Drawing.Size(35, 13);
      label_hours.TabIndex = 5;
      label_hours.Text = "Hours";
      // 
      // m_Hours
      // 
      this.m_Hours.Anchor = System.Windows.Forms.AnchorStyles.Top;
      this.m_Hours.Location = new System.Drawing.Point(232, 23);
      this.m_Hours.Name = "m_Hours";
      this.m_Hours.Size = new System.Drawing.Size(51, 20);
      this.m_Hours.TabIndex = 6;
      this.m_Hours.ValueChanged += new System.EventHandler(this.hoursChanged);
      // 
      // m_Minutes
      // 
      this.m_Minutes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.m_Minutes.Location = new System.Drawing.Point(361, 23);
      this.m_Minutes.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
      this.m_Minutes.Name = "m_Minutes";
      this.m_Minutes.Size = new System.Drawing.Size(49, 20);
      this.m_Minutes.TabIndex = 7;
      this.m_Minutes.ValueChanged += new System.EventHandler(this.minutesChanged);
      // 
      // m_EnableMaxTime
      // 
      this.m_EnableMaxTime.AutoSize = true;
      this.m_EnableMaxTime.Location = new System.Drawing.Point(14, 24);
      this.m_EnableMaxTime.Name = "m_EnableMaxTime";
      this.m_EnableMaxTime.Size = new System.Drawing.Size(132, 17);
      this.m_EnableMaxTime.TabIndex = 5;
      this.m_EnableMaxTime.Text = "Enable Time Limitation";
      this.m_EnableMaxTime.UseVisualStyleBackColor = true;
      this.m_EnableMaxTime.Click += new System.EventHandler(this.enableMaxTimeClick);
      // 
      // group_box_subject_data
      // 
      group_box_subject_data.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      group_box_subject_data.Controls.Add(this.m_FirstNameMandatoryLabel);
      group_box_subject_data.Controls.Add(this.m_DayOfBirthNameMandatoryLabel);
      group_box_subject_data.Controls.Add(this.m_LastNameMandatoryLabel);
      group_box_subject_data.Controls.Add(this.m_DayOfBirthCheckBox);
      group_box_subject_data.Controls.Add(this.m_FirstNameCheckBox);
      group_box_subject_data.Controls.Add(this.m_LastNameCheckBox);
      group_box_subject_data.Controls.Add(this.m_Comment);
      group_box_subject_data.Controls.Add(save_comment);
      group_box_subject_data.Controls.Add(this.m_LoadComment);
      group_box_subject_data.Controls.Add(this.m_FirstName);
      group_box_subject_data.Controls.Add(this.m_LastName);
      group_box_subject_data.Controls.Add(label_comment);
      group_box_subject_data.Controls.Add(label_birthday);
      group_box_subject_data.Controls.Add(label_first_name);
      group_box_subject_data.Controls.Add(label_last_name);
      group_box_subject_data.Controls.Add(this.m_DayOfBirth);
      group_box_subject_data.Location = new System.Drawing.Point(17, 156);
      group_box_subject_data.Name = "group_box_subject_data";
      group_box_subject_data.Size = new System.Drawing.Size(483, 275);
      group_box_subject_data.TabIndex = 3;
      group_box_subject_data.TabStop = false;
      group_box_subject_data.Text = "Subject";
      // 
      // m_FirstNameMandatoryLabel
      // 
      this.m_FirstNameMandatoryLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.m_FirstNameMandatoryLabel.ForeColor = System.Drawing.Color.Red;
      this.m_FirstNameMandatoryLabel.Location = new System.Drawing.Point(388, 45);
      this.m_FirstNameMandatoryLabel.Name = "m_FirstNameMandatoryLabel";
      this.m_FirstNameMandatoryLabel.Size = new System.Drawing.Size(66, 13);
      this.m_FirstNameMandatoryLabel.TabIndex = 19;
      this.m_FirstNameMandatoryLabel.Text = "mandatory";
      // 
      // m_DayOfBirthNameMandatoryLabel
      // 
      this.m_DayOfBirthNameMandatoryLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.m_DayOfBirthNameMandatoryLabel.ForeColor = System.Drawing.Color.Red;
      this.m_DayOfBirthNameMandatoryLabel.Location = new System.Drawing.Point(212, 71);
      this.m_DayOfBirthNameMandatoryLabel.Name = "m_DayOfBirthNameMandatoryLabel";
      this.m_DayOfBirthNameMandatoryLabel.Size = new System.Drawing.Size(66, 13);
      this.m_DayOfBirthNameMandatoryLabel.TabIndex = 18;
      this.m_DayOfBirthNameMandatoryLabel.Text = "mandatory";
      this.m_DayOfBirthNameMandatoryLabel.Click += new System.EventHandler(this.label1_Click);
      // 
      // m_LastNameMandatoryLabel
      // 
      this.m_LastNameMandatoryLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.m_LastNameMandatoryLabel.ForeColor = System.Drawing.Color.Red;
      this.m_LastNameMandatoryLabel.Location = new System.Drawing.Point(388, 20);
      this.m_LastNameMandatoryLabel.Name = "m_LastNameMandatoryLabel";
      this.m_LastNameMandatoryLabel.Size = new System.Drawing.Size(66, 13);
      this.m_LastNameMandatoryLabel.TabIndex = 17;
      this.m_LastNameMandatoryLabel.Text = "mandatory";
      // 
      // m_DayOfBirthCheckBox
      // 
      this.m_DayOfBirthCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.m_DayOfBirthCheckBox.Location = new System.Drawing.Point(210, 70);
      this.m_DayOfBirthCheckBox.Name = "m_DayOfBirthCheckBox";
      this.m_DayOfBirthCheckBox.Size = new System.Drawing.Size(85, 17);
      this.m_DayOfBirthCheckBox.TabIndex = 16;
      this.m_DayOfBirthCheckBox.Text = "mandatory";
      this.m_DayOfBirthCheckBox.UseVisualStyleBackColor = true;
      // 
      // m_FirstNameCheckBox
      // 
      this.m_FirstNameCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.m_FirstNameCheckBox.Location = new System.Drawing.Point(389, 43);
      this.m_FirstNameCheckBox.Name = "m_FirstNameCheckBox";
      this.m_FirstNameCheckBox.Size = new System.Drawing.Size(85, 17);
      this.m_FirstNameCheckBox.TabIndex = 15;
      this.m_FirstNameCheckBox.Text = "mandatory";
      this.m_FirstNameCheckBox.UseVisualStyleBackColor = true;
      // 
      // m_LastNameCheckBox
      // 
      this.m_LastNameCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.m_LastNameCheckBox.Location = new System.Drawing.Point(389, 18);
      this.m_LastNameCheckBox.Name = "m_LastNameCheckBox";
      this.m_LastNameCheckBox.Size = new System.Drawing.Size(85, 17);
      this.m_LastNameCheckBox.TabIndex = 14;
      this.m_LastNameCheckBox.Text = "mandatory";
      this.m_LastNameCheckBox.UseVisualStyleBackColor = true;
      // 
      // m_Comment
      // 
      this.m_Comment.AllowUserToOrderColumns = true;
      this.m_Comment.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.m_Comment.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
      this.m_Comment.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.m_Comment.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.m_Key,
            this.m_Value});
      // Set after the columns are added: Mono's grid fails to size the new-row cells of a column
      // added while AllCells is set.
      this.m_Comment.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
      this.m_Comment.Location = new System.Drawing.Point(100, 112);
      this.m_Comment.Name = "m_Comment";
      this.m_Comment.Size = new System.Drawing.Size(377, 152);
      this.m_Comment.TabIndex = 13;
      // 
      // m_Key
      // 
      this.m_Key.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
      this.m_Key.HeaderText = "Key";
      this.m_Key.MinimumWidth = 100;
      this.m_Key.Name = "m_Key";
      // 
      // m_Value
      // 
      this.m_Value.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
      this.m_Value.HeaderText = "Value";
      this.m_Value.MinimumWidth = 100;
      this.m_Value.Name = "m_Value";
      // 
      // save_comment
      // 
      save_comment.Location = new System.Drawing.Point(10, 156);
      save_comment.Name = "save_comment";
      save_comment.Size = new System.Drawing.Size(75, 23);
      save_comment.TabIndex = 12;
      save_comment.Text = "Save";
      save_comment.UseVisualStyleBackColor = true;
      save_comment.Click += new System.EventHandler(this.saveCommentClick);
      // 
      // m_LoadComment
      // 
      this.m_LoadComment.Location = new System.Drawing.Point(10, 127);
      this.m_LoadComment.Name = "m_LoadComment";
      this.m_LoadComment.Size = new System.Drawing.Size(75, 23);
      this.m_LoadComment.TabIndex = 11;
      this.m_LoadComment.Text = "Load";
      this.m_LoadComment.UseVisualStyleBackColor = true;
      this.m_LoadComment.Click += new System.EventHandler(this.loadCommentClick);
      // 
      // m_FirstName
      // 
      this.m_FirstName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.m_FirstName.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
      this.m_FirstName.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
      this.m_FirstName.Location = new System.Drawing.Point(98, 42);
      this.m_FirstName.Name = "m_FirstName";
      this.m_FirstName.Size = new System.Drawing.Size(282, 20);
      this.m_FirstName.TabIndex = 9;
      // 
      // m_LastName
      // 
      this.m_LastName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.m_LastName.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
      this.m_LastName.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
      this.m_LastName.Location = new System.Drawing.Point(98, 16);
      this.m_LastName.Name = "m_LastName";
      this.m_LastName.Size = new System.Drawing.Size(282, 20);
      this.m_LastName.TabIndex = 8;
      // 
      // label_comment
      // 
      label_comment.AutoSize = true;
      label_comment.Location = new System.Drawing.Point(7, 108);
      label_comment.Name = "label_comment";
      label_comment.Size = new System.Drawing.Size(54, 13);
      label_comment.TabIndex = 4;
      label_comment.Text = "Comment:";
      // 
      // label_birthday
      // 
      label_birthday.AutoSize = true;
      label_birthday.Location = new System.Drawing.Point(6, 71);
      label_birthday.Name = "label_birthday";
      label_birthday.Size = new System.Drawing.Size(69, 13);
      label_birthday.TabIndex = 3;
      label_birthday.Text = "Date of Birth:";
      // 
      // label_first_name
      // 
      label_first_name.AutoSize = true;
      label_first_name.Location = new System.Drawing.Point(6, 45);
      label_first_name.Name = "label_first_name";
      label_first_name.Size = new System.Drawing.Size(71, 13);
      label_first_name.TabIndex = 2;
      label_first_name.Text = "First Name(s):";
      // 
      // label_last_name
      // 
      label_last_name.AutoSize = true;
      label_last_name.Location = new System.Drawing.Point(6, 19);
      label_last_name.Name = "label_last_name";
      label_last_name.Size = new System.Drawing.Size(72, 13);
      label_last_name.TabIndex = 1;
      label_last_name.Text = "Last Name(s):";
      // 
      // m_DayOfBirth
      // 
      this.m_DayOfBirth.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.m_DayOfBirth.CalendarForeColor = System.Drawing.SystemColors.MenuText;
      this.m_DayOfBirth.Checked = false;
      this.m_DayOfBirth.DropDownAlign = System.Windows.Forms.LeftRightAlignment.Right;
      this.m_DayOfBirth.Format = System.Windows.Forms.DateTimePickerFormat.Short;
      this.m_DayOfBirth.Location = new System.Drawing.Point(98, 68);
      this.m_DayOfBirth.MinDate = new System.DateTime(1800, 1, 1, 0, 0, 0, 0);
      this.m_DayOfBirth.Name = "m_DayOfBirth";
      this.m_DayOfBirth.RightToLeftLayout = true;
      this.m_DayOfBirth.Size = new System.Drawing.Size(106, 20);
      this.m_DayOfBirth.TabIndex = 10;
      this.m_DayOfBirth.ValueChanged += new System.EventHandler(this.m_DayOfBirth_ValueChanged);
      // 
      // label_path
      // 
      label_path.AutoSize = true;
      label_path.Location = new System.Drawing.Point(11, 16);
      label_path.Name = "label_path";
      label_path.Size = new System.Drawing.Size(32, 13);
      label_path.TabIndex = 5;
      label_path.Text = "Path:";
      // 
      // label_filename
      // 
      label_filename.AutoSize = true;
      label_filename.Location = new System.Drawing.Point(11, 39);
      label_filename.Name = "label_filename";
      label_filename.Size = new System.Drawing.Size(52, 13);
      label_filename.TabIndex = 6;
      label_filename.Text = "Filename:";
      // 
      // label_replay_speed
      // 
      label_replay_speed.Anchor = System.Windows.Forms.AnchorStyles.Left;
      label_replay_speed.AutoSize = true;
      label_replay_speed.Location = new System.Drawing.Point(14, 30);
      label_replay_speed.Name = "label_replay_speed";
      label_replay_speed.Size = new System.Drawing.Size(77, 13);
      label_replay_speed.TabIndex = 1;
      label_replay_speed.Text = "Replay Speed:";
      // 
      // group_box_session_data
      // 
      group_box_session_data.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      group_box_session_data.Controls.Add(this.m_SessionMandatoryLabel);
      group_box_session_data.Controls.Add(this.m_SessionCheckBox);
      group_box_session_data.Controls.Add(this.m_Session);
      group_box_session_data.Controls.Add(this.m_Run);
      group_box_session_data.Controls.Add(label_run);
      group_box_session_data.Controls.Add(label_session);
      group_box_session_data.Location = new System.Drawing.Point(17, 437);
      group_box_session_data.Name = "group_box_session_data";
      group_box_session_data.Size = new System.Drawing.Size(483, 76);
      group_box_session_data.TabIndex = 8;
      group_box_session_data.TabStop = false;
      group_box_session_data.Text = "Session Data";
      // 
      // m_SessionMandatoryLabel
      // 
      this.m_SessionMandatoryLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.m_SessionMandatoryLabel.ForeColor = System.Drawing.Color.Red;
      this.m_SessionMandatoryLabel.Location = new System.Drawing.Point(388, 23);
      this.m_SessionMandatoryLabel.Name = "m_SessionMandatoryLabel";
      this.m_SessionMandatoryLabel.Size = new System.Drawing.Size(66, 13);
      this.m_SessionMandatoryLabel.TabIndex = 20;
      this.m_SessionMandatoryLabel.Text = "mandatory";
      // 
      // m_SessionCheckBox
      // 
      this.m_SessionCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.m_SessionCheckBox.Location = new System.Drawing.Point(389, 21);
      this.m_SessionCheckBox.Name = "m_SessionCheckBox";
      this.m_SessionCheckBox.Size = new System.Drawing.Size(85, 17);
      this.m_SessionCheckBox.TabIndex = 17;
      this.m_SessionCheckBox.Text = "mandatory";
      this.m_SessionCheckBox.UseVisualStyleBackColor = true;
      // 
      // m_Session
      // 
      this.m_Session.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.m_Session.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
      this.m_Session.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
      this.m_Session.Location = new System.Drawing.Point(54, 19);
      this.m_Session.Name = "m_Session";
      this.m_Session.Size = new System.Drawing.Size(326, 20);
      this.m_Session.TabIndex = 14;
      // 
      // m_Run
      // 
      this.m_Run.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.m_Run.Location = new System.Drawing.Point(54, 45);
      this.m_Run.Name = "m_Run";
      this.m_Run.Size = new System.Drawing.Size(417, 20);
      this.m_Run.TabIndex = 15;
      // 
      // label_run
      // 
      label_run.AutoSize = true;
      label_run.Location = new System.Drawing.Point(6, 50);
      label_run.Name = "label_run";
      label_run.Size = new System.Drawing.Size(30, 13);
      label_run.TabIndex = 1;
      label_run.Text = "Run:";
      // 
      // label_session
      // 
      label_session.AutoSize = true;
      label_session.Location = new System.Drawing.Point(6, 22);
      label_session.Name = "label_session";
      label_session.Size = new System.Drawing.Size(47, 13);
      label_session.TabIndex = 0;
      label_session.Text = "Session:";
      // 
      // group_box_recording_settings
      // 
      group_box_recording_settings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      group_box_recording_settings.Controls.Add(this.m_RawdataRecording);
      group_box_recording_settings.Controls.Add(label_filename);
      group_box_recording_settings.Controls.Add(label_path);
      group_box_recording_settings.Controls.Add(this.m_Filename);
      group_box_recording_settings.Controls.Add(buttonDefaultPath);
      group_box_recording_settings.Controls.Add(this.m_DefaultPath);
      group_box_recording_settings.Location = new System.Drawing.Point(17, 8);
      group_box_recording_settings.Name = "group_box_recording_settings";
      group_box_recording_settings.Size = new System.Drawing.Size(483, 67);
      group_box_recording_settings.TabIndex = 10;
      group_box_recording_settings.TabStop = false;
      group_box_recording_settings.Text = "File";
      // 
      // m_RawdataRecording
      // 
      this.m_RawdataRecording.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.m_RawdataRecording.AutoSize = true;
      this.m_RawdataRecording.Location = new System.Drawing.Point(359, 39);
      this.m_RawdataRecording.Name = "m_RawdataRecording";
      this.m_RawdataRecording.Size = new System.Drawing.Size(112, 17);
      this.m_RawdataRecording.TabIndex = 4;
      this.m_RawdataRecording.Text = "Record Raw Data";
      this.m_RawdataRecording.UseVisualStyleBackColor = true;
      // 
      // m_Filename
      // 
      this.m_Filename.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.m_Filename.Location = new System.Drawing.Point(69, 36);
      this.m_Filename.Name = "m_Filename";
      this.m_Filename.Size = new System.Drawing.Size(255, 20);
      this.m_Filename.TabIndex = 3;
      // 
      // m_DefaultPath
      // 
      this.m_DefaultPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.m_DefaultPath.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
      this.m_DefaultPath.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystemDirectories;
      this.m_DefaultPath.BackColor = System.Drawing.Color.White;
      this.m_DefaultPath.Location = new System.Drawing.Point(68, 13);
      this.m_DefaultPath.Name = "m_DefaultPath";
      this.m_DefaultPath.Size = new System.Drawing.Size(256, 20);
      this.m_DefaultPath.TabIndex = 1;
      // 
      // group_box_replay_settings
      // 
      group_box_replay_settings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      group_box_replay_settings.Controls.Add(label_replay_speed);
      group_box_replay_settings.Controls.Add(this.m_ReplaySpeed);
      group_box_replay_settings.Location = new System.Drawing.Point(17, 517);
      group_box_replay_settings.Name = "group_box_replay_settings";
      group_box_replay_settings.Size = new System.Drawing.Size(160, 68);
      group_box_replay_settings.TabIndex = 9;
      group_box_replay_settings.TabStop = false;
      group_box_replay_settings.Text = "Replay Settings";
      group_box_replay_settings.Visible = false;
      // 
      // m_ReplaySpeed
      // 
      this.m_ReplaySpeed.Location = new System.Drawing.Point(0, 0);
      this.m_ReplaySpeed.Name = "m_ReplaySpeed";
      this.m_ReplaySpeed.Size = new System.Drawing.Size(120, 20);
      this.m_ReplaySpeed.TabIndex = 2;
      // 
      // m_OkButton
      // 
      this.m_OkButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.m_OkButton.Location = new System.Drawing.Point(408, 529);
      this.m_OkButton.Name = "m_OkButton";
      this.m_OkButton.Size = new System.Drawing.Size(75, 23);
      this.m_OkButton.TabIndex = 19;
      this.m_OkButton.Text = "OK";
      this.m_OkButton.UseVisualStyleBackColor = true;
      this.m_OkButton.Click += new System.EventHandler(this.buttonOkClick);
      // 
      // m_DefaultPathDialog
      // 
      this.m_DefaultPathDialog.Description = "Select default save path:";
      // 
      // m_LoadCommentDialog
      // 
      this.m_LoadCommentDialog.Filter = "Text Files|*.txt|All Files|*";
      this.m_LoadCommentDialog.SupportMultiDottedExtensions = true;
      this.m_LoadCommentDialog.FileOk += new System.ComponentModel.CancelEventHandler(this.loadComment);
      // 
      // m_SaveCommentDialog
      // 
      this.m_SaveCommentDialog.Filter = "Text Files|*.txt|All Files|*";
      this.m_SaveCommentDialog.FileOk += new System.ComponentModel.CancelEventHandler(this.saveComment);
      // 
      // IoConfigurationDialog
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.AutoScroll = true;
      this.ClientSize = new System.Drawing.Size(520, 564);
      this.Controls.Add(group_box_session_data);
      this.Controls.Add(group_box_recording_settings);
      this.Controls.Add(group_box_subject_data);
      this.Controls.Add(button_cancel);
      this.Controls.Add(group_box_recording_time);
      this.Controls.Add(this.m_OkButton);
      this.Controls.Add(group_box_replay_settings);
      this.MaximizeBox = false;
      this.Name = "IoConfigurationDialog";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "Recording";
      this.Shown += new System.EventHandler(this.ioConfigurationDialogShown);
      this.VisibleChanged += new System.EventHandler(this.IoConfigurationDialog_VisibleChanged);
      group_box_recording_time.ResumeLayout(false);
      group_box_recording_time.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.m_Hours)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_Minutes)).EndInit();
      group_box_subject_data.ResumeLayout(false);
      group_box_subject_data.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.m_Comment)).EndInit();
      group_box_session_data.ResumeLayout(false);
      group_box_session_data.PerformLayout();
      group_box_recording_settings.ResumeLayout(false);
      group_box_recording_settings.PerformLayout();
      group_box_replay_settings.ResumeLayout(false);
      group_box_replay_settings.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.m_ReplaySpeed)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion

    void defaultPathButtonClick(object sender, System.EventArgs e) {
      // The browser starts at the typed path, and the text box is replaced only when the user
      // confirms with OK.
      m_DefaultPathDialog.SelectedPath = m_DefaultPath.Text;
      if (m_DefaultPathDialog.ShowDialog() == DialogResult.OK) {
        m_DefaultPath.Text = m_DefaultPathDialog.SelectedPath;
      }
    }

    void minutesChanged(object sender, System.EventArgs e) {
      int MAXMINUTES = 59;
      int MINMINUTES = 1;
      int MINHOURS = 0;
      // Minutes are read as whole numbers, so any fractional part is dropped.
      int minutes = System.Decimal.ToInt32(m_Minutes.Value);

      // Overflow past the minute ceiling is carried into hours, so 75 becomes 15 minutes and 1
      // more hour. The designer caps m_Minutes at 59, so this only runs if that maximum is raised.
      if (m_Minutes.Value > MAXMINUTES) {
        int hours = minutes/60;
        m_Minutes.Value = minutes - hours*60;
        m_Hours.Value += hours;
      }
      // Keeps the limit from reaching zero: 0 h 0 min becomes 0 h 1 min.
      if (m_Minutes.Value < MINMINUTES)
        if (m_Hours.Value == MINHOURS)
          m_Minutes.Value = MINMINUTES;
      if (m_Minutes.Value < MINHOURS)
        if (m_Hours.Value > MINHOURS) {
          m_Minutes.Value = MAXMINUTES;
          m_Hours.Value--;
        }
    }

    void hoursChanged(object sender, System.EventArgs e) {
      int MINMINUTES = 0;
      int MINHOURS = 1;

      // Applies the same rule from the hours side: dropping to 0 hours while minutes are 0 sets
      // minutes to 1.
      if (m_Hours.Value == MINMINUTES)
        if (m_Minutes.Value == MINMINUTES)
          m_Minutes.Value = MINHOURS;
    }

		void enableMaxTimeClick (object sender, System.EventArgs e)
		{
			// The spin boxes can be edited only while the limit checkbox is ticked.
			bool enabled = m_EnableMaxTime.Checked;
			m_Minutes.Enabled = enabled;
			m_Hours.Enabled = enabled;
		}

    void buttonCancelClick(object sender, System.EventArgs e) {
      Close();
    }

    void buttonOkClick(object sender, System.EventArgs e) {
      if (isPathValid()) {
        // Mandatory fields are checked for every role but the administrator, who sets them.
        if (m_IoGComponent.UserRole != UserRoles.Administrator) {
          bool ok = true;
          string errmsg = "Please fill in the following field(s):";
          if ((m_FirstName.Text == String.Empty) && (m_FirstNameCheckBox.Checked)) {
            ok = false;
            errmsg = errmsg + " \"First Name\"";
          }
          if ((m_LastName.Text == String.Empty) && (m_LastNameCheckBox.Checked)) {
            ok = false;
            errmsg = errmsg + " \"Last Name\"";
          }
          if ((m_Session.Text == String.Empty) && (m_SessionCheckBox.Checked)) {
            ok = false;
            errmsg = errmsg + " \"Session\"";
          }
          if (m_DayOfBirthValueChanged == false && m_DayOfBirthCheckBox.Checked) {
            ok = false;
            errmsg = errmsg + " \"Date of Birth\"";
          }
          if (!ok) {
            MessageBox.Show(errmsg, "Form not completed", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            return;
          }
        }

        IoConfiguration c = m_IoGComponent.GetConfiguration() as IoConfiguration;

        // Stored in seconds: 1 h 30 min gives (30 + 1*60) * 60 = 5400.
        c.MaxRecordingTime = (System.Decimal.ToInt32(m_Minutes.Value) + 
                              System.Decimal.ToInt32(m_Hours.Value) * 60) * 60;
        c.DefaultPath = m_DefaultPath.Text;
        c.DefaultFileName = m_Filename.Text;
        c.ReplaySpeed = (float) System.Decimal.ToDouble(m_ReplaySpeed.Value);
        c.LimitRecording = m_EnableMaxTime.Checked;
        c.SaveRawData = m_RawdataRecording.Checked;
        c.SessionDescription.Comment = m_Session.Text;
        c.SessionDescription.Run = m_Run.Text;

        c.SubjectDescription.FirstName = m_FirstName.Text;
        c.SubjectDescription.LastName = m_LastName.Text;
        DateTime birthday =  m_DayOfBirth.Value;
        c.SubjectDescription.DayOfBirth = birthday;

        //set mandatory fields in config file
        c.MandatoryFieldsConfiguration.LastNameMandatory = m_LastNameCheckBox.Checked;
        c.MandatoryFieldsConfiguration.FirstNameMandatory = m_FirstNameCheckBox.Checked;
        c.MandatoryFieldsConfiguration.DayOfBirthMandatory = m_DayOfBirthCheckBox.Checked;
        c.MandatoryFieldsConfiguration.SessionMandatory = m_SessionCheckBox.Checked;

        // The grid is flattened into key and value lines, each ending in a newline. Rows
        // (a,1),(b,2) become "a\n1\nb\n2\n", and an empty cell adds a bare newline. The last grid
        // row is the new-row entry and is skipped.
        string comment = "";
        string comment_full = comment;
        c.SubjectDescription.Comment = comment;
        for (int row = 0; row < m_Comment.Rows.Count - 1; ++row) {
          for (int col = 0; col < 2; ++col) {
            Object value = m_Comment.Rows[row].Cells[col].Value;
            if (value != null)
              comment_full += value.ToString();

            comment_full += "\n";
          }
        }
        c.SubjectDescription.Comment = comment_full;

        // The configuration is applied before the history update, DialogResult is set to OK before
        // Close so the caller sees OK, and Close happens last.
        m_IoGComponent.Configure(c);
        UpdateHistory();
        this.DialogResult = DialogResult.OK;
        Close();
      }
    }

    void ioConfigurationDialogShown(object sender, System.EventArgs e) {
      IoConfiguration c = m_IoGComponent.GetConfiguration() as IoConfiguration;

      // A stored path that does not exist is replaced with the user's personal folder before being
      // shown.
      if (!Directory.Exists(c.DefaultPath))
        c.DefaultPath = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);
      // Splits the stored seconds back into controls: 5400 % 3600 = 1800, giving 30 minutes, and
      // 5400 / 3600 = 1 hour. Minutes are set before hours, so minutesChanged sees the old hour
      // count.
      int secs = c.MaxRecordingTime % 3600;
      m_Minutes.Value = secs/60;
      m_Hours.Value = c.MaxRecordingTime/3600;
      m_EnableMaxTime.Checked = c.LimitRecording;
      m_RawdataRecording.Checked = c.SaveRawData;
      m_DefaultPath.Text = c.DefaultPath;
      m_Filename.Text = c.DefaultFileName;
      m_Minutes.Enabled = c.LimitRecording;
      m_Hours.Enabled = c.LimitRecording;
      m_ReplaySpeed.Value = new System.Decimal(c.ReplaySpeed);
      m_Run.Text = c.SessionDescription.Run;

      // The grid is cleared first, so each Shown event rebuilds it from the configuration instead
      // of appending.
      m_Comment.Rows.Clear();
      char[] newline = new char[1] { '\n' };
      string[] cell = new string[2];
      // Reverses the OK handler's encoding. "a\n1\nb\n2\n" splits into a, 1, b, 2 and a trailing
      // empty entry; the loop takes the pairs at indexes 0/1 and 2/3 and ignores the leftover. An
      // empty comment splits into one entry and adds no rows.
      string[] comment_rows = c.SubjectDescription.Comment.Split(newline);
      if (comment_rows.GetLength(0) > 1) {
        for (int row = 1; row < comment_rows.GetLength(0); row+=2) {
          cell[0] = comment_rows[row - 1];
          cell[1] = comment_rows[row];
          m_Comment.Rows.Add(cell);
        }
      }

      // Adds the values just loaded into the text boxes to the autocomplete lists.
      UpdateHistory();
      m_DayOfBirth.Checked = false;
    }

    void loadCommentClick(object sender, System.EventArgs e) {
      // Both buttons open their file dialog in the default path; the file is read or written by
      // the FileOk handler, which runs only when a file is confirmed.
      m_LoadCommentDialog.InitialDirectory = m_DefaultPath.Text;
      m_LoadCommentDialog.ShowDialog();
    }

    void saveCommentClick(object sender, System.EventArgs e) {
      m_SaveCommentDialog.InitialDirectory = m_DefaultPath.Text;
      m_SaveCommentDialog.ShowDialog();
    }
    
    void loadComment(object sender, System.ComponentModel.CancelEventArgs e) {

      StreamReader sr = null;
      // Each row takes two consecutive lines as key and value. If the file has an odd number of
      // lines, the last row's value comes from a read past the end of the file. Any earlier grid
      // contents are discarded.
      m_Comment.Rows.Clear();
      using (System.IO.StreamReader Text = new System.IO.StreamReader(m_LoadCommentDialog.FileName)) {
        sr = Text;
        string[] cell = new string[2];
        if (!sr.EndOfStream)
        do {
          cell[0] = sr.ReadLine();
          cell[1] = sr.ReadLine();
          m_Comment.Rows.Add(cell);
        } while (!sr.EndOfStream);
        sr.Close();
      } 
      sr.Dispose();
    }

    void saveComment(Object sender, System.ComponentModel.CancelEventArgs e) {

      StreamWriter sw = null;
      // Overwrites the chosen file in UTF-8 with one line per key and one per value, in the format
      // loadComment reads. Empty cells are written as empty lines, and the grid's new-row entry is
      // skipped.
      using (System.IO.StreamWriter Text = new System.IO.StreamWriter(m_SaveCommentDialog.FileName, false, System.Text.Encoding.UTF8)) {
        sw = Text;
        
        for (int col = 0; col < m_Comment.Rows.Count - 1; ++col) {
          Object key = m_Comment.Rows[col].Cells[0].Value;
          Object value = m_Comment.Rows[col].Cells[1].Value;
          sw.WriteLine(key != null ? key.ToString() : String.Empty);
          sw.WriteLine(value != null ? value.ToString() : String.Empty);
        }
        sw.Close();
      }
      sw.Dispose();
    }

    private void label1_Click(object sender, EventArgs e)
    {

    }

    private void m_DayOfBirth_ValueChanged(object sender, EventArgs e)
    {
        // Any value change counts, including programmatic ones; Init clears the flag after its own
        // assignment.
        m_DayOfBirthValueChanged = true;
    }
  }
}
