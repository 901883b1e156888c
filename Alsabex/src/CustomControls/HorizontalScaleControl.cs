/*
 * Draws a time scale along the bottom of a control: vertical tick marks at a list of x positions
 * and, right-aligned just left of each tick, a caption with that tick's time. Positions come from
 * CalculateScaleEntriesPosistion or the caller and are set through ScaleEntriesXPositions, which
 * also resets a parallel list of caption strings to placeholders. Caption methods draw straight
 * onto a Graphics from CreateGraphics and store each string in that parallel list, so the Paint
 * and Resize handlers can redraw ticks and captions from it. StartFromZero fills every caption,
 * and DrawRemainingHorizontalCaptions continues after the last index drawn, so positions must be
 * set before any caption is drawn.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Alsabex.CustomControls
{
    /// <summary>
    /// Summary description for HorizontalScaleControl.
    /// </summary>
    public class HorizontalScaleControl : UserControl
    {
        /// <summary>
        /// When true, captions show local clock time counted from StartTimeUtc instead of elapsed
        /// time.
        /// </summary>
        private Boolean absoluteTime;
        /// <summary>
        /// Width in pixels of the box each caption is drawn into; the box's right edge sits on the
        /// tick.
        /// </summary>
        private int captionWidth;
        /// <summary>
        /// Height in pixels of each caption box.
        /// </summary>
        private int captionHeight;
        /// <summary>
        /// Samples per second, used to turn sample numbers into times; at zero or below, the
        /// sample-number overload shows zero time.
        /// </summary>
        private Single sampleFrequency;
        /// <summary>
        /// Pixel offset added to every tick and caption x position.
        /// </summary>
        private Int32 scaleStartXPosition;
        /// <summary>
        /// Surface the drawing methods paint on: normally one from CreateGraphics, swapped for the
        /// paint event's Graphics while Paint runs.
        /// </summary>
        private Graphics m_Graphics;
        private Font m_CaptionFont;
        private SolidBrush m_CaptionFontBrush;
        private DateTime m_StartTimeUtc;
        /// <summary>
        /// Tick x positions relative to ScaleStartXPosition; index i here belongs to the caption at
        /// index i in m_CaptionBackup.
        /// </summary>
        private List<Int32> m_ScaleEntriesXPositions;
        /// <summary>
        /// Last caption string per tick, redrawn on Paint and Resize; SetScaleEntriesXPositions
        /// keeps it the same length as the position list.
        /// </summary>
        private List<String> m_CaptionBackup;
        /// <summary>
        /// Width of the shown time window; it chooses how many fraction digits an elapsed-time
        /// caption gets.
        /// </summary>
        private TimeSpan timeOnDisplay;
        /// <summary>
        /// Grid index of the latest DrawHorizontalCaption call; DrawRemainingHorizontalCaptions
        /// resumes at the next index.
        /// </summary>
        private Int32 m_LastDrawnScaleIndex;

        private System.ComponentModel.Container components = null;

        public Boolean AbsoluteTime
        {
            get { return absoluteTime; }
            set { absoluteTime = value; }
        }

        public Int32 CaptionWidth
        {
            get { return captionWidth; }
            set { captionWidth = value; }
        }

        /// <summary>
        /// The constructor also uses this value as the font's pixel size, so setting it later
        /// changes the caption box but not the font.
        /// </summary>
        public Int32 CaptionHeight
        {
            get { return captionHeight; }
            set { captionHeight = value; }
        }

        public Single SampleFrequency
        {
            get { return sampleFrequency; }
            set { sampleFrequency = value; }
        }

        public Int32 ScaleStartXPosition
        {
            get { return scaleStartXPosition; }
            set { scaleStartXPosition = value; }
        }

        /// <summary>
        /// Setting a list stores it, resets every caption to a placeholder and redraws at once.
        /// </summary>
        public List<Int32> ScaleEntriesXPositions
        {
            get { return m_ScaleEntriesXPositions; }
            set { SetScaleEntriesXPositions(value); }
        }

        public TimeSpan TimeOnDisplay
        {
            get { return timeOnDisplay; }
            set { timeOnDisplay = value; }
        }

        public DateTime StartTimeUtc
        {
            get { return m_StartTimeUtc; }
            set { m_StartTimeUtc = value; }
        }

        /// <summary>
        /// Contructor
        /// </summary>
        public HorizontalScaleControl()
        {
            try
            {
                // Bei Designer-Versionen muss diese Zeile importiert werden.
                InitializeComponent();

                CaptionWidth = 70;
                CaptionHeight = 9;

                m_CaptionBackup = new List<String>();

                m_ScaleEntriesXPositions = new List<Int32>();

                
                // Speicher kann angefordert werden und Methoden der Komponente kénnen 
                // aufgerufen werden.
                m_Graphics = CreateGraphics();

                // Caption font sized in pixels by CaptionHeight (9 by default) and kept for the
                // life of the control.
                m_CaptionFont = new Font("Arial", (Single) CaptionHeight,FontStyle.Bold, GraphicsUnit.Pixel);
                
                Color foreColor = ForeColor;
                // The brush takes ForeColor once, here; later ForeColor changes reach the tick
                // lines, which read ForeColor on each draw, but not the caption text.
                m_CaptionFontBrush = new SolidBrush(foreColor);


                // Listeners
                InitializeEvents();
                
            
            }
            catch(Exception)
            {
                // A failed construction releases what was made and rethrows the original
                // exception.
                Dispose(true);
                throw;	
            }
        }

        /// <summary>
        /// Berechnet anhand der notwendigen Gitterpunkte die Positionen der Gitterstiche
        ///  im Display.
        /// </summary>
        public static List<Int32> CalculateScaleEntriesPosistion(Int32 gridLines, Int32 width)
        {
            // Spreads tick offsets evenly over 0..width-1. Example, gridLines 5 and width 100:
            // step 25, upperBound 74; the loop adds 25, 50 and 75 and stops once 75 is not below
            // 74, then 99 closes the list: 0, 25, 50, 75, 99.
            List<Int32> positions = new List<Int32>();
            
            // No grid lines gives an empty list; a single one is placed at the right edge.
            if (gridLines == 0)
                return positions;

            if (gridLines == 1)
            {
                positions.Add(width - 1);
                return positions;
            }

            positions.Add(0); 

            Single scaleEntryPos = 0;
            Double maxValue = (Double) ((Single) width);
            // The spacing stays fractional and each position is rounded on its own with
            // Convert.ToInt32, which rounds halves to even (12.5 becomes 12).
            Single singleValue = (Single) ( ((Single) width)/ ((Single) (gridLines - 1)));

            // The loop stops one step early so the final tick can be pinned to width - 1; when the
            // step is at least width - 1, as with two lines, the loop is skipped and the list is
            // just 0 and width - 1.
            Double upperBound = maxValue - (Double)singleValue - 1.0;

            if (upperBound > 0.0)
                do 
                {
                    scaleEntryPos += singleValue;
                    positions.Add(Convert.ToInt32(scaleEntryPos));    

                } while (scaleEntryPos < upperBound);

            // Closes the list with the last pixel column inside the control.
            if (scaleEntryPos < (Single)maxValue)
                positions.Add(width - 1);

            return positions;
            
            
        }

        /// <summary>
        /// Zeichnet aus dem Backup der bisher gezeichneten Zeichenketten
        /// die zugehoerige Skala.
        /// </summary>
        public void DrawCaptionBackup()
        {
            // Stored captions are read by index and placed at the tick of the same index, so both
            // lists must have the same length.
            Int32 i = 0;

            if (m_CaptionBackup.Count > 0)
                do 
                {
                    DrawCaptionString(m_ScaleEntriesXPositions[i], m_CaptionBackup[i]);
                    i++;
                } while (i < m_CaptionBackup.Count);
              
        }

        /// <summary>
        /// Zeichnet im Display am angegebenen Gitterpunkt die Zeit als Text.
        /// </summary>
        /// <param name="gridIndex">gibt den gewünschte Gitterpunkt an </param>
        /// <param name="time">die Zeit (von 0 Sekunden aus gerechnet)</param>
        public void DrawHorizontalCaption(Int32 gridIndex, TimeSpan time)
        {
            Boolean DRAW = true;
             
            // Erstellt die Zeitdarstellung im richtigen Format
            String captionString =  MakeHorizontalCaptionString(time);

            // gridIndex must be a valid index into the positions; this overload makes no
            // empty-list check.
            Int32 xPosition = m_ScaleEntriesXPositions[gridIndex];


            // The string is built and stored even while hidden, so the next Paint shows it.
            if (this.Visible == DRAW)
                DrawCaptionString(xPosition , captionString);

            // Wird zum Selbstrepaint aufgerufen, also muss die Zeit fuer spaeter 
            // gesichert werden.
            AddToBackup(gridIndex, captionString);

            m_LastDrawnScaleIndex = gridIndex;

        }

        /// <summary>
        /// Zeichnet im Display am angegebenen Gitterpunkt die Zeit als Text. Die Zeit
        /// wird anhand der Abtastrate und der Samplenumber berechnet.
        /// </summary>
        /// <param name="gridIndex">gibt den gewünschte Gitterpunkt an </param>
        /// <param name="startSampleNumber">die Zeitbasis</param>
        /// 
        public void DrawHorizontalCaption(Int32 gridIndex, Int64 startSampleNumber)
        {
            const Boolean DRAW = true;
            TimeSpan time;

            List<Int32> temp = m_ScaleEntriesXPositions;
 
            // Without positions there is nowhere to place a caption, so the call does nothing and
            // the last-drawn index is left unchanged.
            if (temp == null || temp.Count == 0 )
                return;
         
            Int32 xPos = m_ScaleEntriesXPositions[gridIndex];

            time = new TimeSpan();
            // A non-positive frequency or sample number shows zero time instead of being divided.
            if (SampleFrequency > 0.0 && startSampleNumber > 0)
            {
                // Sample numbers count from 1: time = (n - 1) / SampleFrequency seconds, times
                // 10,000,000 TimeSpan ticks per second (10.0e6). Example: n = 1001 at 1000 Hz
                // gives 1 s.
                TimeSpan tempTime = new TimeSpan((Int64) ((((Double) startSampleNumber) - 1.0)/SampleFrequency*10.0e6));
                time = tempTime;
            }
            else
            {
                TimeSpan tempTime = new TimeSpan(0);
                time = tempTime;
            }

            // Erstellt die Zeitdarstellung im richtigen Format
            String captionString = MakeHorizontalCaptionString(time);

            if (this.Visible == DRAW)
                DrawCaptionString(xPos, captionString);

            

            // Wird zum Selbstrepaint aufgerufen, also muss die Zeit fuer spaeter 
            // gesichert werden.
            AddToBackup(gridIndex, captionString);

            m_LastDrawnScaleIndex = gridIndex;

        }

        /// <summary>
        /// Setzt das Startdatum.
        /// </summary>
        /// <param name="startTime">die Startzeit (UTC)</param>
        public void SetStartTimeUtc(DateTime startTime)
        {
            m_StartTimeUtc = startTime;
        }

        /// <summary>
        ///  Zeichnet alle Gridpunkte aus der Liste der Gridpunkt-Positionen im Display
        /// </summary>
        public void DrawHorizontalScale()
        {
            const Boolean DRAW = true;
            List<Int32> test = m_ScaleEntriesXPositions;

            // Nothing is drawn while hidden or without positions, and the background is then not
            // cleared either, as OnPaintBackground does nothing.
            if (test == null || test.Count == 0 || this.Visible != DRAW)
            return;
                
                
            Color foreColor = new Color();
            Color backColor = new Color();
            Int32 scaleEntryPos;
            
            Pen foreColorPen;
            SolidBrush backColorBrush;

            
            // Display mit Hintergrundfarbe loeschen
            backColor = this.BackColor;
            Rectangle displayRect = new Rectangle(0, 0, this.Width , this.Height);
            backColorBrush = new SolidBrush(backColor);
            // Clearing the whole control also wipes the captions, which is why the Paint, Resize
            // and position-setting paths redraw the backup right after.
            m_Graphics.FillRectangle(backColorBrush, displayRect);


             foreach (Int32 scaleEntry in m_ScaleEntriesXPositions)
             {
                 scaleEntryPos = scaleEntry;

                 foreColor = this.ForeColor;
                 foreColorPen = new Pen(foreColor,1.0f);

                 // Each tick runs from the bottom edge up to half the control's height, shifted by
                 // ScaleStartXPosition.
                 m_Graphics.DrawLine(foreColorPen,
                                     ScaleStartXPosition + scaleEntryPos,
                                     Height,
                                     ScaleStartXPosition + scaleEntryPos,
                                     Height/2);

             }

        }

         /// <summary>
        /// Zeichnet aus des übrige Zeichenkette aus
        /// </summary>
        /// <param name="secondsPerPage">gibt die Sekunden der Page an</param>
        /// <param name="startSampleNumber">Startindex</param>
        public void DrawRemainingHorizontalCaptions(Single secondsPerPage, Int64 startSampleNumber)
        {
            Int32 i;
            Single stepValue;
            TimeSpan time;
            Single startTime;
            String captionString;

            Boolean DRAW = true;

            // The step is the page length divided over the gaps between ticks; a list with one
            // entry takes the whole page as its step.
            stepValue = (Single)secondsPerPage / (Single) Math.Max(1, m_ScaleEntriesXPositions.Count - 1);

            // Resumes at the tick after the last caption drawn; if that is past the end, nothing
            // is drawn.
            i = m_LastDrawnScaleIndex + 1;

         
                // Tick i's time is the page start, (startSampleNumber - 1) / SampleFrequency
                // seconds, plus i steps; valueOnScreen then adds one step per further tick.
                // Example: 4 s per page over 5 ticks gives 1 s steps; with last index 1 and
                // startSampleNumber 1, ticks 2, 3 and 4 get 2 s, 3 s and 4 s.
                startTime = ((Single)(startSampleNumber - 1 ))/ (Single)SampleFrequency + ((Single)i) * stepValue;
         
                Single valueOnScreen = 0.0f;
          if (i < m_ScaleEntriesXPositions.Count)
              do 
               {
                time = new TimeSpan((Int64) ((valueOnScreen + startTime)*10.0e6));
                captionString = MakeHorizontalCaptionString(time);
    
                if (this.Visible == DRAW)
                    DrawCaptionString(m_ScaleEntriesXPositions[i], captionString);
    
                // Unlike DrawHorizontalCaption this leaves m_LastDrawnScaleIndex unchanged, so a
                // second call redraws the same ticks.
                AddToBackup(i, captionString);
                i++;

                valueOnScreen += stepValue;

            } while (i < m_ScaleEntriesXPositions.Count);
        }

        /// <summary>
        /// zeichnet fuer alle Gitterpunkte die Zeiteinheiten. Das Zeitfenster wird
        /// von Null aus beginnend gezeichnet.
        /// </summary>
        /// <param name="secondsPerPage">gibt an, wie viele Zeiteinheiten im Zeitfenster angezeigt sollen</param>
        /// <param name="sampleNumber">gibt den Anfangsindex an</param>
        /// 
        public void StartFromZero(Single secondsPerPage, Int64 sampleNumber)
        {
            Int32 i;

            // Reset first so that, even on an early return, a later
            // DrawRemainingHorizontalCaptions starts at tick 0.
            m_LastDrawnScaleIndex = -1;

            if (secondsPerPage == 0)
                return;
            Int64 offSet;

            // Seconds between neighbouring ticks; a single tick takes the whole page as its step.
            Double stepValue = (Double) (secondsPerPage / (Single) Math.Max(1, m_ScaleEntriesXPositions.Count - 1 ));

            i = 0;
            if (0 < m_ScaleEntriesXPositions.Count)
            do 
            {
                // Tick i lies i steps into the page, turned into a truncated sample offset that
                // DrawHorizontalCaption turns back into time. Example: 1000 Hz, 4 s over 5 ticks,
                // sampleNumber 1 gives samples 1, 1001 … 4001 and times 0 to 4 s. Each call also
                // moves m_LastDrawnScaleIndex, which ends on the last tick.
                offSet = (Int64) ((Double)(SampleFrequency*(i*stepValue)));
                DrawHorizontalCaption(i,
                                      offSet + sampleNumber);
                                     

                i++;

            } while (i < m_ScaleEntriesXPositions.Count);
        

        }

        /// <summary>
        /// zeichnet fuer alle Gitterpunkte die Zeiteinheiten. Das Zeitfenster wird
        /// von Null aus beginnend gezeichnet.
        /// </summary>

        public void StartFromZero(TimeSpan timeOnScreen, TimeSpan startTime)
        {
            m_LastDrawnScaleIndex = -1;

            if (timeOnScreen.Ticks == 0)
                return;

            TimeSpan dx;
            // Integer tick division, so any remainder of timeOnScreen is dropped: 10 s over 6
            // ticks gives 2 s steps and captions at startTime, +2 s … +10 s.
            TimeSpan step = new TimeSpan(timeOnScreen.Ticks / (Int64)Math.Max(1, m_ScaleEntriesXPositions.Count - 1));
            TimeSpan zero = new TimeSpan(0);
            TimeSpan sum = zero;
             
            Int32 i = 0;
            // With no positions the last-drawn index stays at -1.
            if (m_ScaleEntriesXPositions.Count <= 0)
                return;

            do
            {
                dx = startTime + sum;
                DrawHorizontalCaption(i,dx);
                sum += step;
                i++;

            } while (i < m_ScaleEntriesXPositions.Count);
        }

        #region  Protected Functions

        protected void AddToBackup(Int32 currentScalePosition, String captionString)
        {
            // Replaces, never adds: the index must already exist, which SetScaleEntriesXPositions
            // ensures by filling one placeholder per tick.
            m_CaptionBackup[currentScalePosition] = captionString;
        }

        /// <summary>
        /// Left empty so the control is not erased before Paint; DrawHorizontalScale fills the
        /// background itself.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e) 
        {
        }

        /// <summary>
        /// Muss die Zeit des übergebenen Zeitpunkts und den TimeSpan mit aufaddieren, und in 
        /// Form von Stunde:Minute:Sekunde:Millisekunde zurückgeben
        /// </summary>
        /// <param name="timeSpan">der angegebene Zeitpunkt </param>
        /// <returns>der erstellte String</returns>
        /// 
        protected String MakeHorizontalCaptionString(TimeSpan timeSpan)
        {
            Int32 hours;
            Int32 minutes;
            Int32 seconds;
            Int32 milliSeconds;
            Int32 frame;
            UInt64 temp;
            Int32 microSeconds;

            String stringResult;
            String temp2;


            if (AbsoluteTime)  // true muss aber dann auch das startTime gesetzt werden
            {
                // Clock mode: StartTimeUtc in local time plus the span, shown as
                // hours:minutes:seconds:tenths.
                DateTime clockTime = m_StartTimeUtc.ToLocalTime();
                clockTime = clockTime.Add(timeSpan);
                stringResult = clockTime.ToString("HH:mm:ss:f");
            }
            else
            {
                TimeSpan temp3;
                temp3 = timeSpan;
                // Only the span's hour, minute, second and millisecond components are used, so
                // whole days are not shown.
                hours = temp3.Hours;
                minutes = temp3.Minutes;
                seconds = temp3.Seconds;
                milliSeconds = temp3.Milliseconds;
                // Sub-millisecond remainder in microseconds: the whole milliseconds, as ticks, are
                // taken from all ticks and the rest divided by 10. Example: 12.6 ms = 126,000
                // ticks, 120,000 removed, 600 µs.
                temp = ((UInt64) temp3.TotalMilliseconds)*10000;
                microSeconds = (Int32)(((UInt64) (temp3.Ticks - (Int64)temp))/10);

                
                temp2 = null;

                // One second or more on display: one digit of tenths. Above 950 ms the seconds
                // round up, carrying into minutes and hours. Example: 1.234 s gives 00:00:01.2.
                if (TimeOnDisplay.Ticks >= new TimeSpan(0, 0, 1).Ticks)
                {
                    if ( (((Double) milliSeconds)/100.0) > 9.5)
                    {
                        milliSeconds = 0;
                        if (seconds == 59)            
                        {
                            seconds = 0;
                            if (minutes == 59)
                            {
                                minutes = 0;
                                hours +=1;
                            
                            }
                            else
                                minutes += 1;
        
                        }
                        else
                             seconds +=1;

                    }

                    // Math.Round rounds halves to even here: 250 ms gives 2, 350 ms gives 4.
                    Double dtest3 = Math.Round((Double) ((Double)milliSeconds)/100.0);
                    temp2 = dtest3.ToString("0");
               
                }
                else
                    if (TimeOnDisplay.Ticks >= new TimeSpan(0, 0, 0, 0, 100).Ticks)
                    {
                        // Over 500 µs the milliseconds round up, carrying into seconds at 999.
                        if (microSeconds > 500)
                        {
                            if (milliSeconds == 999)            
                            {
                                milliSeconds = 0;
                                if (seconds == 59)            
                                {
                                    seconds = 0;
                                    if (minutes == 59)
                                    {
                                        minutes = 0;
                                        hours +=1;
                            
                                    }
                                    else
                                        minutes += 1;
        
                                }
                                else
                                    seconds +=1;
                            }
                            else
                                milliSeconds +=1;
                        }
                        if (milliSeconds < 100)
                       {
                           Double dtest = Math.Round( ((Single)milliSeconds)/ 10.0);
                           temp2 = "0" + dtest.ToString();

                       }
                       else
                       {
                           Double dtest = Math.Round(((Single)milliSeconds)/10.0);
                           temp2 = dtest.ToString();
                       }   
                    }
                    else
                        if (TimeOnDisplay.Ticks < new TimeSpan(0, 0, 0, 0, 100).Ticks)
                        {
                            if (microSeconds > 500)
                            {
                                if (milliSeconds == 999)            
                                {
                                    milliSeconds = 0;
                                    if (seconds == 59)            
                                    {
                                        seconds = 0;
                                        if (minutes == 59)
                                        {
                                            minutes = 0;
                                            hours +=1;
                            
                                        }
                                        else
                                            minutes += 1;
        
                                    }
                                    else
                                        seconds +=1;
                                }

                                    else
                                        milliSeconds +=1;
                            }
   
                            frame = milliSeconds;

                            temp2 = frame.ToString("000");
                 
                        }
                // More than a minute on display drops the fraction, so the string ends in a dot.
                if (TimeOnDisplay.Ticks > new TimeSpan(0, 1, 0).Ticks)    // wenn mehr als Minute angezeigt werden soll
                    temp2 = "";

                var sb = new System.Text.StringBuilder();  
                // At least two digits of hours: 5 gives 05.
                sb.Append(hours.ToString("###00"));
                sb.Append(":");
                sb.Append(minutes.ToString("00"));
                sb.Append(":");
                sb.Append(seconds.ToString("00"));
                sb.Append(".");
                sb.Append(temp2);
                // Example: 65.3 s with two seconds on display gives 00:01:05.3.
                stringResult = sb.ToString();
            }
            
            return stringResult;

        }

        /// <summary>
        /// Zeichnet die Zeit in Form einer Zeichenkette
        /// </summary>
        /// <param name="xPosition">die X-Position im Display</param>
        /// <param name="captionString">die Zeichenkette</param>
        protected void DrawCaptionString(Int32 xPosition, String captionString)
        {
            const Boolean DRAW = true;

            if (this.Visible == DRAW)
            {
                StringFormat stringFormat = new StringFormat();

                Int32 yPosition = 0;
                // The caption box sits 2 pixels above the bottom edge and ends at the tick: with
                // defaults 70 by 9, control height 24, tick 99 and no offset, the box is x 29, y
                // 13, 70 by 9.
                yPosition = -2 - CaptionHeight;

                // Position des Zeichenkette errechnen
                Int32 temp = xPosition - CaptionWidth;
                Rectangle captionRectangle = new Rectangle(ScaleStartXPosition + temp,
                                                            this.Height + yPosition,
                                                             CaptionWidth,
                                                             CaptionHeight);
                    
                // Alles in der Übergebenen Zeichenkette mit dem FillRecatngle überschreiben
                stringFormat.Alignment = StringAlignment.Far;
                                                    
                Color BackColor = this.BackColor;
                // Filling the box with the back colour first overwrites the previous caption
                // instead of drawing over it.
                m_Graphics.FillRectangle(new SolidBrush(BackColor), captionRectangle);
                                                
                // Zeichenkette schreiben
                RectangleF captionRectangle2 = captionRectangle;

                m_Graphics.DrawString(captionString,
                                        m_CaptionFont,
                                        m_CaptionFontBrush,
                                        captionRectangle2,
                                        stringFormat);
                                                
            }
                
        }


        /// <summary>
        /// Zeichnet alle Gridpunkte und das Backup aller Zeichenketten im Display
        /// </summary>
        protected void HorizontalScaleControl_Paint(object sender, PaintEventArgs e)
        {
            Graphics graphicsHolder = m_Graphics;
                
            // The event's Graphics replaces the stored one so the shared drawing methods paint
            // into this paint pass; the stored one is put back for later direct drawing.
            m_Graphics = e.Graphics;

            DrawHorizontalScale();
            DrawCaptionBackup();
            m_Graphics = graphicsHolder;
        }

        /// <summary>
        /// Resize event - called when the control is resized.
        /// </summary>
        protected void HorizontalScaleControl_Resize(object sender, EventArgs e)
        {
            // Resize redraws at once through the stored Graphics rather than waiting for Paint.
            DrawHorizontalScale();
            DrawCaptionBackup();
        }

        protected void HorizontalScaleControl_VisibleChanged(object sender, EventArgs e)
        {
            // Each visibility change takes a fresh Graphics from the control for the direct-draw
            // methods.
            m_Graphics = CreateGraphics();

        }

        /// <summary>
        /// setzt neue Liste der Scale-Entries-Xpositions
        /// </summary>
        /// <param name="positions"></param>
        protected void SetScaleEntriesXPositions(List<Int32> positions)
        {
            // The caller's list is kept by reference, not copied; positions must not be null.
            m_ScaleEntriesXPositions = positions;

            m_CaptionBackup.Clear();
            
            // Placeholder caption shown before any time is drawn; one per tick keeps the backup as
            // long as the position list.
            const String timeString = "00:00:00.-";

            Int32 i = 0;
            if (m_ScaleEntriesXPositions.Count > 0)
                do
                {
                    m_CaptionBackup.Add(timeString);
                    i++;

                } while (i < m_ScaleEntriesXPositions.Count);
            
            // Clears, then draws the ticks and the placeholders straight away.
            DrawHorizontalScale();
            DrawCaptionBackup();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }
        #endregion
        #region Designer Managed Code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // HorizontalScaleControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "HorizontalScaleControl";
            this.Size = new System.Drawing.Size(647, 24);
            this.ResumeLayout(false);

        }
        /// <summary>
        /// Initializes the listeners
        /// </summary>
        private void InitializeEvents()
        {
            // Paint and Resize both redraw ticks and stored captions; VisibleChanged renews the
            // drawing surface.
            this.SuspendLayout();      
            // HorizontalScaleControl Listeners
            this.VisibleChanged += new EventHandler(HorizontalScaleControl_VisibleChanged);
            this.Paint += new PaintEventHandler(HorizontalScaleControl_Paint);
            this.Resize += new EventHandler(HorizontalScaleControl_Resize);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
