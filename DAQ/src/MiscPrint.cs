/*
 * Prints the selected feature panes of a recording across pages, with time running down each page
 * and the panes placed side by side. One shared instance keeps the user's choices between calls.
 * print and printPreview create the PrintDocument if needed and check that a printer exists, take
 * features and scale from a dialog, then hand the document to the print or preview dialog. When
 * each job starts, the begin handler reloads times and metadata and resets the page count. Each
 * page event then draws a header block, the time labels and panes for the next time window, and a
 * footer, and moves date_counter_ forward until it reaches the document end.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace DAQ
{
    /// <summary>
    /// Printing data
    /// </summary>
    public partial class MiscPrint
    {
        /// <summary>
        /// Null until the selection dialog first returns OK. The print entry points stop while it
        /// is null or empty, and drawFeaturePanes draws one pane per entry, in list order, from
        /// left to right.
        /// </summary>
        private List<string> selected_feature_names_; // selected features - feature given by guid

        /// <summary>
        /// How many centimetres of page one hour takes up. The default of 6 makes one centimetre
        /// stand for 10 minutes. calcCmPerHour overwrites it when scale_flag_ is false, and
        /// selectFeatures then shows that overwritten value in the dialog the next time.
        /// </summary>
        private double cm_per_hour_;    // cm per hour
        /// <summary>
        /// Read only when scale_flag_ is false, to stretch cm_per_hour_ so that one page covers
        /// this many minutes.
        /// </summary>
        private double min_per_page_;   // minutes per page

        /// <summary>
        /// True labels the time axis with time elapsed since date_document_start_; false labels it
        /// with clock times.
        /// </summary>
        private bool relative_time_annotation_;
        private bool print_metadata_flag_;
        /// <summary>
        /// True keeps the user's cm_per_hour_; false derives it from min_per_page_ and the
        /// printable length on every page.
        /// </summary>
        private bool scale_flag_;

        // annotation 
        private DateTime date_document_start_;  // date of measurement start
        /// <summary>
        /// Start of the time window for the next page. drawFeatures moves it to the end of the
        /// window it has just drawn, and documentPrintPage asks for another page while it is still
        /// before date_document_end_.
        /// </summary>
        private DateTime date_counter_; // counter of date to print (different from doc start on multiple pages)
        private DateTime date_document_end_;    // date of measurement end

        /// <summary>
        /// Set to 0 when printing begins and incremented before each page is drawn, so the first
        /// page sees 1. Page one is the only page that can carry the document header, and the
        /// footer prints this count.
        /// </summary>
        private int page_counter_;      // counter of number of printed pages
        /// <summary>
        /// Sample rate used by calcSecondsOnPage, where it is multiplied in and then divided back
        /// out.
        /// </summary>
        private double sample_rate_;
        private const float TIMEAXISANNOTATIONSTEP = 1.0f;    // cm
        private const float HEIGHTDOCUMENTHEADER = 120.0f;  // pixel
        private const float HEIGHTPAGEHEADER = 50.0f;  // pixel
        private const float HEIGHTPAGEFOOTER = 30.0f;  // pixel
        private const float FEATUREMARGIN = 30.0f;  // pixel
        private const float WIDTHTIMEANNOTATION = 50.0f;  // pixel
        private const float HEIGHTCHANNELNAME = 25.0f;
        private const float HEIGHTCHANNELLABEL = 14.37f;
        private const int HEIGHTASYCNCHRONSIGNALS = 10;
        /// <summary>
        /// One centimetre in the hundredths of an inch that printer graphics use by default. The
        /// time-label and grid loops advance this far for each span_per_cm, and drawPage reserves
        /// this height once for the time axis.
        /// </summary>
        private const float HEIGHTYAXISANNOTATION = 39.37f;

        private FendaRel.SubjectDescription subject_description_;
        private FendaRel.SessionDescription session_description_;

        /// <summary>
        /// Created once, when the type is initialised. Every static entry point works on this
        /// instance, so the document, the dialogs and the chosen settings persist from one call to
        /// the next.
        /// </summary>
        private static readonly MiscPrint instance_ = new MiscPrint();

        private PrintPreviewDialog print_preview_dialog_;
        private PrintDialog print_dialog_;
        private PageSetupDialog page_setup_dialog_;
        private PrintDocument document_;

        /// <summary>
        /// Name under which the IO component is fetched from the application configurator, both
        /// before printing and while drawing panes.
        /// </summary>
        private const string SupportedIoGComponentName = "IoHdf5GComponent";
        
        /// <summary>
        /// private constructor
        /// </summary>
        private MiscPrint()
        {
            selected_feature_names_ = null;

            cm_per_hour_ = 6.0;
            min_per_page_ = 60.0;   //  one hour per page 

            relative_time_annotation_ = true;
            print_metadata_flag_ = false;
            scale_flag_ = true;

            print_preview_dialog_ = null;
            print_dialog_ = null;
            page_setup_dialog_ = null;
            document_ = null;
        }

        /// <summary>
        /// Only when scale_flag_ is false: the length is in hundredths of an inch, so times 2.54
        /// and divided by 100 it becomes centimetres, and per-minute times 60 gives per-hour.
        /// Example: length 800 with 60 minutes per page gives 800*2.54/60*60/100 = 20.32 cm per
        /// hour, so one page holds exactly 60 minutes.
        /// </summary>
        private void calcCmPerHour(float printable_featurepane_length)
        {
            if (scale_flag_ == true)
            {
                // nothing to do, cm per hour equals user value
            }
            else
            {
                // cm per page may fit the whole print area of one page
                cm_per_hour_ = (((printable_featurepane_length * 2.54) / min_per_page_) * 60.0) * 1 / 100.0; // cm per hour
            }
        }

        /// <summary>
        /// Converts a printable length into the time span it covers: length*0.01 gives inches,
        /// times 2.54 gives centimetres, and times 3600/cm_per_hour_ gives seconds. sample_rate_
        /// cancels out. Example: 800 units at 6 cm per hour gives 8*2.54*600 = 12192 s. Lengths
        /// under 100 units are raised to one inch.
        /// </summary>
        private TimeSpan calcSecondsOnPage(float printable_featurepane_length)
        {
            double max_seconds;
            double number_of_samples_per_second = sample_rate_;
            double scale_per_cm = number_of_samples_per_second * 3600 / cm_per_hour_ * 2.5399999618530273;

            max_seconds = printable_featurepane_length * (double)0.01f;
            if (max_seconds < 1)
                max_seconds = 1;

            return new TimeSpan((long)((max_seconds * scale_per_cm / number_of_samples_per_second) * 1e7));
        }

        /// <summary>
        /// Seeds the dialog with the current settings. On cancel it returns false and leaves every
        /// field unchanged; on OK it copies all settings back, including the feature list.
        /// </summary>
        private bool selectFeatures()
        {
            using (var dialog = new SelectFeatures())
            {
                dialog.TimeScale = cm_per_hour_;
                dialog.PrintMetaDataFlag = print_metadata_flag_;

                dialog.RelativeTimeAnnotation = relative_time_annotation_;
                dialog.PageScale = min_per_page_;
                dialog.ScaleFlag = scale_flag_;
                dialog.SetSelectedFeaturesNames(this.selected_feature_names_);

                if (dialog.ShowDialog() != DialogResult.OK)
                    return false;

                using (var settings = dialog)
                {
                    //use settings
                    selected_feature_names_ = dialog.GetSelectedFeaturesNames();

                    cm_per_hour_ = dialog.TimeScale;
                    min_per_page_ = dialog.PageScale;
                    scale_flag_ = dialog.ScaleFlag;
                    relative_time_annotation_ = dialog.RelativeTimeAnnotation;
                    print_metadata_flag_ = dialog.PrintMetaDataFlag;
                }
                return true;
            }
        }

        /// <summary>
        /// initDocument runs before the printer check, so document_ exists even when this returns
        /// false and the user has been shown the message.
        /// </summary>
        private bool init()
        {
            initDocument();
            PrinterSettings printer_settings = document_.PrinterSettings;

            // any printer installed?
            if (PrinterSettings.InstalledPrinters.Count < 1)
            {
                MessageBox.Show("No printers found");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Creates the document lazily, so every preview, print and page setup shares one document
        /// and its page settings.
        /// </summary>
        private void initDocument()
        {
            if (document_ == null)
            {
                document_ = new System.Drawing.Printing.PrintDocument();
                // Attached only inside the null check, so the handlers are subscribed once. A
                // second subscription would draw each page twice and advance date_counter_ twice
                // per page.
                this.document_.PrintPage += new PrintPageEventHandler(this.documentPrintPage);
                this.document_.BeginPrint += new System.Drawing.Printing.PrintEventHandler(documentPrintPageBegin);
            }
        }

        /// <summary>
        /// Built once. The Document is reassigned on every call so the preview always renders
        /// document_.
        /// </summary>
        private void initPrintPreviewDialog()
        {
            if (print_preview_dialog_ == null)
            {
                print_preview_dialog_ = new System.Windows.Forms.PrintPreviewDialog();

                this.print_preview_dialog_.AutoScrollMargin = new System.Drawing.Size(0, 0);
                this.print_preview_dialog_.AutoScrollMinSize = new System.Drawing.Size(0, 0);
                this.print_preview_dialog_.ClientSize = new System.Drawing.Size(350, 500);
                this.print_preview_dialog_.Enabled = true;
                this.print_preview_dialog_.Name = "print_preview_dialog_";
                this.print_preview_dialog_.Visible = false;
            }
            this.print_preview_dialog_.Document = document_;
        }

        /// <summary>
        /// Created once; pointing it at document_ makes the printer and range the user chooses
        /// apply to the job that Print then sends.
        /// </summary>
        private void initPrintDialog()
        {
            if (print_dialog_ == null)
            {
                print_dialog_ = new System.Windows.Forms.PrintDialog();
            }
            this.print_dialog_.Document = document_;
        }

        /// <summary>
        /// EnableMetric shows margins in metric units. The dialog receives the document's own page
        /// and printer settings objects, so its edits change document_ directly and later prints
        /// use them.
        /// </summary>
        private void initPageSetupDialog()
        {
            if (page_setup_dialog_ == null)
            {
                page_setup_dialog_ = new System.Windows.Forms.PageSetupDialog();
                page_setup_dialog_.EnableMetric = true;
            }
            page_setup_dialog_.PageSettings = document_.DefaultPageSettings;
            page_setup_dialog_.PrinterSettings = document_.PrinterSettings;
        }

        /// <summary>
        /// Draws a horizontal line pane_width*pane_scale_x long and a vertical line pane_height
        /// long, both from the current origin. The vertical line goes upward, because y is negated.
        /// </summary>
        private void drawAxis(System.Drawing.Graphics graphics, int pane_width, int pane_height, float pane_scale_x)
        {
            var axis_pen = System.Drawing.Pens.Black.Clone() as System.Drawing.Pen;

            graphics.DrawLine(System.Drawing.Pens.Black, 0, 0, (int)(pane_width * pane_scale_x), 0);
            graphics.DrawLine(axis_pen, 0, 0, 0, -pane_height);
        }

        /// <summary>
        /// Short header for pages after the first. size serves only for the height check. The
        /// header is drawn only when a first or last name exists.
        /// </summary>
        private void drawPageHeader(System.Drawing.Graphics graphics, System.Drawing.Drawing2D.Matrix position, System.Drawing.SizeF size)
        {
            if (size.Height < 1)
                return;

            graphics.Transform = position;

            // C# string concatenation treats null as empty, so this test is safe when both names
            // are null and true when either one is set.
            if ((subject_description_.LastName + subject_description_.FirstName).Length > 0)
            {

                System.Drawing.Font font_day = new System.Drawing.Font("Arial", 8, System.Drawing.FontStyle.Regular);

                graphics.DrawString("Name:" + subject_description_.FirstName + " " + subject_description_.LastName, font_day, System.Drawing.Brushes.Black, 10, 5);

                // A default DateTime means no birth date is known, so that line is skipped.
                if (subject_description_.DayOfBirth != new System.DateTime())
                {
                    System.DateTime date_of_birth = subject_description_.DayOfBirth;
                    graphics.DrawString("Date of Birth:" + date_of_birth.ToLongDateString(), font_day, System.Drawing.Brushes.Black, 10, 20);
                }
            }
        }

        /// <summary>
        /// Prints the fixed notice at the left and "-n-" with the current page_counter_ at
        /// mid-width, both at half the footer height.
        /// </summary>
        private void drawPageFooter(System.Drawing.Graphics graphics, System.Drawing.Drawing2D.Matrix position, System.Drawing.SizeF size)
        {
            if (size.Height < 1)
                return;

            graphics.Transform = position;

            System.Drawing.Font font_day = new System.Drawing.Font("Arial", 8, System.Drawing.FontStyle.Regular);

            string half_warning = "Nur für Forschungszwecke - for research only";
            graphics.DrawString(half_warning, font_day, System.Drawing.Brushes.Black, 0, size.Height * 0.5f);

            string half_dash = "-";
            graphics.DrawString(half_dash + page_counter_ + half_dash, font_day, System.Drawing.Brushes.Black, size.Width * 0.5f, size.Height * 0.5f);
        }

        /// <summary>
        /// First-page block, drawn only when metadata printing is on. Lines are 20 units apart and
        /// start at y 50 after name and birth date, or at 10 without a name. Each optional field is
        /// printed only when it is non-empty. Unlike the page header, the birth date is always
        /// printed alongside a name.
        /// </summary>
        private void drawDocumentHeader(System.Drawing.Graphics graphics, System.Drawing.Drawing2D.Matrix position, System.Drawing.SizeF size)
        {
            if (size.Height < 1)
                return;

            System.Drawing.Pen marker_pen = System.Drawing.Pens.Beige;
            System.Drawing.Brush font_brush = System.Drawing.Brushes.Black;
            float root_y = 10.0f;
            graphics.Transform = position;

            System.Drawing.Font font_day = new System.Drawing.Font("Arial", 10, System.Drawing.FontStyle.Regular);

            if ((subject_description_.LastName + subject_description_.FirstName).Length > 0)
            {
                graphics.DrawString("Name:" + subject_description_.FirstName + " " + subject_description_.LastName, font_day, font_brush, 10, 10);

                System.DateTime date_of_birth = subject_description_.DayOfBirth;

                graphics.DrawString("Date of Birth:" + date_of_birth.ToLongDateString(), font_day, font_brush, 10, 30);
                root_y = 50;
            }

            if (subject_description_.ID != null && subject_description_.ID.Length > 0)
            {
                graphics.DrawString("Id:" + subject_description_.ID, font_day, font_brush, 10, root_y);
                root_y = root_y + 20;
            }

            if (subject_description_.Sex != null && subject_description_.Sex.Length > 0)
            {
                graphics.DrawString("Sex: " + subject_description_.Sex, font_day, font_brush, 10, root_y);
                root_y = root_y + 20;
            }

            if (subject_description_.Hand != null && subject_description_.Hand.Length > 0)
            {
                graphics.DrawString("Hand: " + subject_description_.Hand, font_day, font_brush, 10, root_y);
                root_y = root_y + 20;
            }

            if (subject_description_.Diagnosis != null && subject_description_.Diagnosis.Length > 0)
            {
                graphics.DrawString("Diagnosis: " + subject_description_.Diagnosis, font_day, font_brush, 10, root_y);
                root_y = root_y + 20;
            }

            if (subject_description_.Medication != null && subject_description_.Medication.Length > 0)
            {
                graphics.DrawString("Medication: " + subject_description_.Medication, font_day, font_brush, 10, root_y);
                root_y = root_y + 20;
            }

            if (session_description_.Run != null && session_description_.Run.Length > 0)
            {
                graphics.DrawString("Session Run:" + session_description_.Run, font_day, font_brush, 10, root_y);
                root_y = root_y + 20;
            }

            if (session_description_.Comment != null && session_description_.Comment.Length > 0)
            {
                graphics.DrawString("Session Comment:" + session_description_.Comment, font_day, font_brush, 10, root_y);
                root_y = root_y + 20;
            }

            // The subject comment is read as alternating lines, each pair printed as "first:
            // second". For "Weight\n70\nHeight" the loop runs only for i=1 and prints "Weight:
            // 70"; an unpaired last line is dropped.
            string[] comment_list = subject_description_.Comment.Split('\n');
            System.Drawing.Font new_font_day = new System.Drawing.Font("Arial", 7, System.Drawing.FontStyle.Regular);
            if (1 < comment_list.GetLength(0))
            {
                for (int i = 1; i < comment_list.GetLength(0); i = i + 2)
                {
                    graphics.DrawString(comment_list[i - 1] + ":  " + comment_list[i], new_font_day, font_brush, 20, root_y);
                    root_y = root_y + 20;
                }
            }

            // The frame's height follows root_y after all the lines, so the box grows with the
            // content rather than with size.Height.
            graphics.DrawRectangle(marker_pen, 5, 5, size.Width - 10 - 5, root_y + 5);
        }

        /// <summary>
        /// scale depends on time axis label
        /// need to read first feature (-which is a power feature by default-) in order to determine the correct 
        /// number of date and time annotations on the horizontal time axis
        /// </summary>
        private void drawTimeLabel(System.Drawing.Graphics graphics, System.Drawing.Drawing2D.Matrix pos_time_label, System.DateTime start, System.DateTime end, float label_width)
        {
            // Sets the transform for the label column and then picks the relative or absolute
            // form, just as drawFeatures does inline.
            graphics.Transform = pos_time_label;
            if (relative_time_annotation_)
            {
                drawTimeLabelRelative(graphics, start, end, label_width);
            }
            else
            {
                drawTimeLabelAbsolute(graphics, start, end, label_width);
            }
        }

        /// <summary>
        /// scale depends on time axis label
        /// need to read first feature (-which is a power feature by default-) in order to determine the correct 
        /// number of date and time annotations on the horizontal time axis
        /// </summary>
        private void drawTimeLabelAbsolute(System.Drawing.Graphics graphics, System.DateTime start, System.DateTime end, float label_width)
        {
            // Labels are stacked down the page, one per centimetre of time, with a 5-unit tick to
            // the left of label_width.
            const float x = 0.0f;
            float y = 0.0f;
            DateTime date_counter = start; // current on the time axis

            // Time per centimetre in ticks (1e7 per second). At 6 cm per hour this is 10 minutes.
            TimeSpan span_per_cm = new TimeSpan((long)(3600 * 1e+7f / cm_per_hour_));

            // An empty or reversed window draws nothing. Otherwise the do-while draws at least one
            // label, at start.
            if (date_counter >= end)
                return;

            System.Drawing.Font font_time = new System.Drawing.Font("Arial", 8, System.Drawing.FontStyle.Regular);

            // Example: a 30-minute window at 6 cm per hour draws labels at 0, 10 and 20 minutes
            // past start, at y 0, 39.37 and 78.74.
            do
            {
                graphics.DrawString(date_counter.ToString("HH.mm.ss"), font_time, System.Drawing.Brushes.Black, x, y);

                float start_x = label_width + 0.0f;
                float stop_x = start_x - 5.0f;
                graphics.DrawLine(System.Drawing.Pens.Black, start_x, y, stop_x, y);

                DateTime tmp = date_counter.Add(span_per_cm);
                date_counter = tmp;

                y = y + HEIGHTYAXISANNOTATION;
            } while (date_counter < end);
        }

        /// <summary>
        /// scale depends on time axis label
        /// need to read first feature (-which is a power feature by default-) in order to determine the correct 
        /// number of date and time annotations on the horizontal time axis
        /// </summary>
        private void drawTimeLabelRelative(System.Drawing.Graphics graphics, System.DateTime start, System.DateTime end, float label_width)
        {
            const float x = 0.0f;
            float y = 0.0f;

            System.Drawing.Font font_time = new System.Drawing.Font("Arial", 8, System.Drawing.FontStyle.Regular);

            // Both bounds are offsets from the document start, so the first label on page two
            // continues where page one ended rather than showing 00:00:00.
            TimeSpan loop_start = start - date_document_start_;
            TimeSpan loop_end = end - date_document_start_;

            TimeSpan span_per_cm = new TimeSpan((long)(3600 * 1e+7f / cm_per_hour_));

            if (loop_start >= loop_end)
                return;

            do
            {
                // For a non-negative span under one day, the first eight characters of the
                // TimeSpan text are hh:mm:ss.
                string time_str = loop_start.ToString().Substring(0, 8);
                graphics.DrawString(time_str, font_time, System.Drawing.Brushes.Black, x, y);

                float start_x = label_width + 0.0f;
                float stop_x = start_x - 5.0f;
                graphics.DrawLine(System.Drawing.Pens.Black, start_x, y, stop_x, y);

                TimeSpan tmp = loop_start.Add(span_per_cm);
                loop_start = tmp;

                y = y + HEIGHTYAXISANNOTATION;
            } while (loop_start < loop_end);
        }

        /// <summary>
        /// Draws a rotated y-axis scale for one pane: value labels at y 25 with 3-unit ticks from
        /// 39.37 to 36.37, then the channel name and number at the origin. It rotates and
        /// translates the caller's matrix in place.
        /// </summary>
        private void drawChannelLabel(System.Drawing.Graphics graphics, System.Drawing.Drawing2D.Matrix pos_y_label, int pane_height, float height_channel_annotation, int channelToObserve, FendaRel.GViewerPane pane)
        {
            float x = 0.0f;

            System.Collections.Generic.List<float> label_values = pane.GetConfiguration().LabelYValues;

            System.Drawing.Font font_time = new System.Drawing.Font("Arial", 10, System.Drawing.FontStyle.Regular);
            System.Drawing.Font small_font_time = new System.Drawing.Font("Arial", 8, System.Drawing.FontStyle.Regular);

            pos_y_label.Rotate(-90);
            pos_y_label.Translate(0, -height_channel_annotation);

            graphics.Transform = pos_y_label;

            if (label_values != null)
            {
                // The pane converts the label values into its drawing coordinates, and the index
                // pairs each converted position with its original value.
                var label_coordinate = pane.TranslateToGraphicsCoordinates(label_values);

                int idx = 0;
                foreach (var vorg in label_values)
                {
                    var v0 = label_coordinate[idx++];
                    float v = vorg;
                    // Subtracting from pane_height mirrors the position, so values are measured
                    // from the far end of the pane.
                    x = pane_height - v0;
                    graphics.DrawString(v.ToString(), small_font_time, System.Drawing.Brushes.Black, x, HEIGHTCHANNELNAME);
                    graphics.DrawLine(System.Drawing.Pens.Black, x, HEIGHTYAXISANNOTATION, x, 36.37f);
                }
            }

            // draw channel name
            String channel_description = pane.GetConfiguration().ChannelName + " (Channel " + channelToObserve + ")";
            graphics.DrawString(channel_description, font_time, System.Drawing.Brushes.Black, 0, 0);
        }
        
        /// <summary>
        /// Lays out one page's content: the time window it covers, the label column shifted down by
        /// height_channel_annotation, and the panes 50 units to the right. It then advances
        /// date_counter_, the value documentPrintPage tests for more pages.
        /// </summary>
        private void drawFeatures(System.Drawing.Graphics graphics, System.Drawing.Drawing2D.Matrix pos_features, System.Drawing.SizeF size, float height_channel_annotation)
        {
            DateTime date_temporary;

            const float width_time_annotation = 50;// has to be the same as x used for date_counter in drawTimeLabel

            // drawPage passes the printable length plus the axis height, so subtracting that
            // height again hands calcSecondsOnPage the printable length. With scale_flag_ false,
            // the two calculations together make one window equal min_per_page_ minutes.
            TimeSpan feature_length_per_page = calcSecondsOnPage(size.Height - height_channel_annotation);

            DateTime time_start = date_counter_;
            DateTime time_end = time_start + feature_length_per_page;

            // The last page is cut at the document end, so its window can be shorter than a full
            // page.
            date_temporary = time_end;
            if (time_end > date_document_end_)
            {
                date_temporary = date_document_end_;
            }

            // Panes are addressed by offsets from the document start, while the labels receive the
            // absolute times.
            TimeSpan time_start_feature = time_start - date_document_start_;
            TimeSpan time_end_feature = date_temporary - date_document_start_;

            var tmp1 = pos_features.Clone();
            tmp1.Translate(0, height_channel_annotation);

            graphics.Transform = tmp1;
            // draw time annotation on a time axis on every page
            if (relative_time_annotation_)
            {
                drawTimeLabelRelative(graphics, time_start, date_temporary, width_time_annotation);
            }
            else
            {
                drawTimeLabelAbsolute(graphics, time_start, date_temporary, width_time_annotation);
            }

            var tmp = tmp1.Clone();
            // width_time_annotation is removed from the width so the panes share only the space to
            // the right of the label column.
            tmp.Translate(width_time_annotation, 0);
            size.Width = size.Width - width_time_annotation;

            drawFeaturePanes(graphics, tmp, size, time_start_feature, time_end_feature, height_channel_annotation);
       
            // Moving to the clamped end means the last page leaves date_counter_ equal to
            // date_document_end_, which ends the print loop.
            date_counter_ = date_temporary;
        }

        /// <summary>
        /// Splits the width evenly and leaves FEATUREMARGIN after each pane. Example: a width of
        /// 700 with 3 features gives (int)(233.33 - 30) = 203. An empty list uses 100.
        /// </summary>
        private void drawFeaturePanes(System.Drawing.Graphics graphics, System.Drawing.Drawing2D.Matrix pos_features, System.Drawing.SizeF size, TimeSpan time_start, TimeSpan time_end, float height_channel_annotation)
        {
            int feature_length;
            int number_of_features = selected_feature_names_.Count;
            if (number_of_features > 0)
            {
                float tmp2 = size.Width / ((float)number_of_features) - FEATUREMARGIN;

                feature_length = (int)tmp2; 
            }
            else
            { 
                feature_length = 100; 
            }

            // After a 90-degree turn, local x runs down the page, so time in each pane runs
            // downward like the labels.
            pos_features.Rotate(90);
            pos_features.Scale(1.0f, 1.0f);

            var ioc = (ApplicationConfigurator.GetGComponentConfigurator().GetGComponent(SupportedIoGComponentName) as FendaRel.IoGComponent);

            foreach (var feature_ref in selected_feature_names_)
            {
                graphics.Transform = pos_features.Clone();
                drawFeaturePane(graphics, feature_ref, ioc, time_start, time_end, feature_length, height_channel_annotation);
                // In the rotated frame, a negative y step moves right on the page, placing the
                // next pane beside this one.
                pos_features.Translate(0, -(float)(feature_length + FEATUREMARGIN));
            }
        }

        /// <summary>
        /// draws all PrintInfo-Panes onto the document
        /// </summary>
        private void drawPage(System.Drawing.Graphics graphics, Rectangle margin)
        {
            // init y coordinates on page
            float root_y = HEIGHTDOCUMENTHEADER; // 120 pixel
            // With no features nothing is drawn and date_counter_ does not move.
            if (this.selected_feature_names_ == null || this.selected_feature_names_.Count < 1)
            {
                return; // Print: now feature selected       
            }

            // The 120-unit header area is reserved only on page one with metadata on.
            if (page_counter_ != 1 || print_metadata_flag_ == false)
            {
                root_y = 0.0f;  // its not the first page/ no subject info to print
            }

            // The page stacks root_y, the 50 header, the panes, 39.37 for the time axis and the 30
            // footer, which adds up exactly to the margin height. Example: a margin height of 900
            // on a later page leaves 900-0-39.37-50-30 = 780.63.
            float printable_featurepane_length = margin.Height - root_y - HEIGHTYAXISANNOTATION - HEIGHTPAGEHEADER - HEIGHTPAGEFOOTER;

            // Recomputed on every page, because root_y changes the printable length.
            calcCmPerHour(printable_featurepane_length); // cm per hour by scale

            // Origin at the top-left margin corner. The later matrices are clones shifted down by
            // root_y and then by the page header.
            Matrix pos_top_left_corner = new Matrix(1, 0, 0, 1, margin.Left, margin.Top);
            Matrix pos_top_features = pos_top_left_corner.Clone();
            pos_top_features.Translate(0, root_y); // 1 x-Axis

            Matrix pos_features = pos_top_features.Clone();
            pos_features.Translate(0, HEIGHTPAGEHEADER); // 2 pageheader

            Matrix pos_y_label = pos_features.Clone();
            float printable_featurepane_with = printable_featurepane_length + HEIGHTYAXISANNOTATION; // all features in a closed pane are shown with same hight. So if for example one feature has a appended min/max display we have to have some space at top.

            // pos_y_label lands below the panes and the time axis, and the footer is drawn there.
            pos_y_label.Translate(0, printable_featurepane_with); // draw also label / DATE
            // Label is now part of this vertical "line", but should not interlace with features
            if (this.page_counter_ == 1 && print_metadata_flag_)
            {
                // first page: print PatientInformation
                SizeF size = new SizeF(margin.Width, root_y);
                // This page carries only the document header. No features are drawn and
                // date_counter_ is unchanged, so the data starts on page two.
                drawDocumentHeader(graphics, pos_top_left_corner, size);
            }
            else
            {
                // print page header

                SizeF size = new SizeF(margin.Width, HEIGHTPAGEHEADER);
                drawPageHeader(graphics, pos_top_features, size);

                SizeF size_features = new SizeF(margin.Width, ((float)printable_featurepane_with));

                drawFeatures(graphics, pos_features, size_features, HEIGHTYAXISANNOTATION);

                // print page footer
                SizeF size_footer = new SizeF(margin.Width, HEIGHTPAGEFOOTER);
                // The footer is drawn last; the earlier drawing calls reassign graphics.Transform,
                // and this call sets its own.
                drawPageFooter(graphics, pos_y_label, size_footer);

                // (do not draw labesl on first page as its used for biosignals)
            }
        }

        /// <summary>
        /// draws time axis anctational data loaded
        /// </summary>
        private void drawXAxis(System.Drawing.Graphics graphics, TimeSpan start, TimeSpan end, int pane_height)
        {
            float x = 0.0f;
            const float y = 0.0f;
            TimeSpan temp_current = start; // current on the time axis
            // One dashed grid line per centimetre of time: lines go up from y 0 by pane_height and
            // are spaced 39.37 apart along x. Example: 0 to 30 minutes at 6 cm per hour gives
            // lines at x 0, 39.37 and 78.74.
            TimeSpan span_per_cm = new TimeSpan((long)(3600 * 1e+7f / cm_per_hour_));

            System.Drawing.Pen dashed_pen = new System.Drawing.Pen(System.Drawing.Color.Gray);
            dashed_pen.Width = 0.5f;
            while (temp_current < end)
            {

                float y_end = -pane_height;

                graphics.DrawLine(dashed_pen, x, y, x, y_end);

                TimeSpan tmp = temp_current + span_per_cm;
                temp_current = tmp;

                x = x + HEIGHTYAXISANNOTATION;
            }

            // The pen is created here, so it is disposed here; the stock Pens used elsewhere are
            // shared and are not disposed.
            if (dashed_pen != null) ((IDisposable)dashed_pen).Dispose();
        }

        /// <summary>
        /// Called once per page. The counter goes up before drawing, so drawPage sees 1 on the
        /// first page.
        /// </summary>
        private void documentPrintPage(object sender, PrintPageEventArgs e)
        {
            var graphics = e.Graphics;
            Rectangle bounds = e.MarginBounds;
            page_counter_++;
            drawPage(graphics, bounds);

            // HasMorePages stays false unless it is set here, so printing stops once drawFeatures
            // has reached the document end.
            if (date_counter_ < date_document_end_)
            {
                e.HasMorePages = true;  // display a iterativ view of the printing
            }
        }

        /// <summary>
        /// Runs before the first page of every job, including the pages a preview renders. It loads
        /// times and metadata using the first selected feature, then resets the page count, so a
        /// preview and a later print both start on page one.
        /// </summary>
        private void documentPrintPageBegin(object sender, PrintEventArgs e)
        {
            System.Console.WriteLine(@"documentPrintPageBegin");
            
            // Without features the counter is not reset, but the entry points never start a job
            // with an empty list.
            if (this.selected_feature_names_ == null)
                return;

            if (this.selected_feature_names_.Count < 1)
                return;

            var ioc = ApplicationConfigurator.GetGComponentConfigurator().GetGComponent(SupportedIoGComponentName) as FendaRel.IoGComponent;
 
            var selectedFeature = this.selected_feature_names_[0];
            loadFeatureDateTime(ioc, selectedFeature);
            loadMetaInfo(ioc);

            page_counter_ = 0;
        }


        /// <summary>
        /// prints all PrintInfo-Panes onto the document
        /// calculate the cm_per_page if scale is checked
        /// </summary>
        public static void print()
        {
            // Order matters: init creates document_, which the print dialog and Print need;
            // selectFeatures must come before the empty-list check.
            if (instance_.init() == false)
            {
                return;
            }

            if (instance_.selectFeatures() == false)
            {
                return;
            }

            if (instance_.selected_feature_names_ == null || instance_.selected_feature_names_.Count == 0)
                return;

            instance_.initPrintDialog();

            // The preview dialog exists only if printPreview ran earlier, hence the null check.
            System.Windows.Forms.PrintPreviewDialog print_preview_dialog = instance_.print_preview_dialog_;
            if (print_preview_dialog != null)
            {
                print_preview_dialog.ShowIcon = false;
            }
            // Print raises BeginPrint and then PrintPage until HasMorePages is false.
            if (instance_.print_dialog_.ShowDialog() == DialogResult.OK)
            {
                instance_.document_.Print();
            }
            return;
        }

        /// <summary>
        /// prints a previeww of all PrintInfo-Panes 
        /// </summary>
        public static void printPreview()
        {
            // Same guards as print, so a preview never starts without a document, a printer and at
            // least one feature.
            if (instance_.init() == false)
            {
                return;
            }

            if (instance_.selectFeatures() == false)
            {
                return;
            }

            if (instance_.selected_feature_names_ == null || instance_.selected_feature_names_.Count == 0)
                return;

            // ShowDialog below renders the pages through BeginPrint and PrintPage on the same
            // document.
            instance_.initPrintPreviewDialog();
            instance_.print_preview_dialog_.ShowIcon = false;

            // The preview already renders every page; confirming the dialog then sends the same
            // document to the printer. Mono's preview leaves its own controller on the document,
            // so the document's controller is put back for this and later prints.
            PrintController printController = instance_.document_.PrintController;
            DialogResult result = instance_.print_preview_dialog_.ShowDialog();
            instance_.document_.PrintController = printController;
            if (result == DialogResult.OK)
            {
                instance_.document_.Print();
            }
        }

        /// <summary>
        /// Opens the page setup dialog on the shared document. Paper and margin changes persist and
        /// feed MarginBounds in later pages.
        /// </summary>
        public static void pageSetup()
        {
            // The result of init is not used: the document is created even when no printer is
            // found, and the dialog opens after the message.
            instance_.init();
            instance_.initPageSetupDialog();
            instance_.page_setup_dialog_.ShowDialog();
        }
    }

}
