/*
 * Saves captured bitmaps as numbered BMP files in a directory, each with a light-blue caption
 * strip of recording details added below it, and lets callers page back and forth through the
 * stored images. StoreFormContent builds the caption with MakeInfoBitmap, writes the result
 * through SaveBitmap under the next number and then raises NewBitmap. m_BitmapCounter holds the
 * highest stored number, and m_LastRequestedBitmapNumber is a cursor that the Get methods and
 * HasNext/HasPrevious read and move. DeleteBitmaps resets both. BitmapDirectory must be set before
 * storing or loading, because every file path is built from it.
 */
using System;
using System.Drawing;
using System.IO;

namespace GFeatureViewer
{
    /// <summary>
    /// Holds the text values that MakeInfoBitmap prints into the caption strip below each stored
    /// image.
    /// </summary>
    class BitmapInfo
    {
        private String filename;

        public String Filename
        {
            get { return filename; }
            set { filename = value; }
        }
        private TimeSpan startTime;

        public TimeSpan StartTime
        {
            get { return startTime; }
            set { startTime = value; }
        }
        private TimeSpan endTime;

        public TimeSpan EndTime
        {
            get { return endTime; }
            set { endTime = value; }
        }
        private DateTime dateOfBirth;

        public DateTime DateOfBirth
        {
            get { return dateOfBirth; }
            set { dateOfBirth = value; }
        }
        private String subjectInfo;

        public String SubjectInfo
        {
            get { return subjectInfo; }
            set { subjectInfo = value; }
        }
    }

    class BitmapHandler
    {
        /// <summary>
        /// Height in pixels of the caption strip. The three text rows at y 10, 22 and 34 must fit
        /// inside it.
        /// </summary>
        private const int BITMAP_INFO_HEIGHT = 55;

        private DirectoryInfo bitmapDirectory;
        /// <summary>
        /// Number of the last file written. Files are numbered from 1, so 0 means nothing has been
        /// stored yet.
        /// </summary>
        private int m_BitmapCounter;
        /// <summary>
        /// Cursor for paging. It is 0 until GetLastBitmap or GetNextBitmap moves it.
        /// </summary>
        private int m_LastRequestedBitmapNumber;

        public DirectoryInfo BitmapDirectory
        {
            get { return bitmapDirectory; }
            set { bitmapDirectory = value; }
        }
        public event EventHandler NewBitmap; //NewBitmap event that is raised, when screenshot have been stored

        public BitmapHandler()
        {
        }

        public void StoreFormContent(Bitmap contentBitmap, BitmapInfo bitmapInfo)
        {
            // The canvas is the content size plus the strip height, so an 800x600 capture becomes
            // 800x655.
            Bitmap annotatedBitmap = new Bitmap(contentBitmap.Width, contentBitmap.Height + BITMAP_INFO_HEIGHT);
            Graphics graphics = null;
            try
            {
                graphics = Graphics.FromImage(annotatedBitmap);
                Point point1 = new Point(0, 0);
                graphics.DrawImageUnscaled(contentBitmap, point1);
                Point point2 = new Point(0, annotatedBitmap.Height - BITMAP_INFO_HEIGHT);
                // The info bitmap is as tall as the whole canvas, but drawn at the strip offset it
                // is clipped to the bottom 55 rows. Only its top part, where the text sits, shows.
                using (Bitmap infoBitmap = MakeInfoBitmap(bitmapInfo, annotatedBitmap.Width, annotatedBitmap.Height))
                    graphics.DrawImageUnscaled(infoBitmap, point2);
                // The file is numbered counter+1 and the counter is raised only afterwards. If the
                // save throws, the counter stays put and NewBitmap is not raised.
                SaveBitmap(annotatedBitmap, m_BitmapCounter + 1);
                m_BitmapCounter++; //Bitmap stored on harddrive -> so the counter is increased
                EventArgs eventArgs = EventArgs.Empty;
                EventHandler handler = this.NewBitmap;
                if (handler != null)
                    handler(this, eventArgs); //notify that a new bitmap have been stored
            }
            finally
            {
                if (graphics != null) 
                    graphics.Dispose();
                annotatedBitmap.Dispose();
            }
        }
        public void DeleteBitmaps()
        {
            // Deletes the numbered files up to the counter. A failure is logged and the loop moves
            // on to the next file, so a single locked file does not stop the cleanup.
            for (int i = 0; i <= m_BitmapCounter; i++)
            {
                try
                {
                    File.Delete(bitmapDirectory.FullName + "\\" + this.ConstructFilename(i));
                }
                catch (Exception exception)
                {
                    FendaRel.Logger.GetInstance().LogMessage("Feature Viewer: Could not delete Bitmaps: " + exception.Message);
                }
            }
            m_BitmapCounter = 0;
            m_LastRequestedBitmapNumber = 0;
        }

        public Bitmap GetLastBitmap()
        {
            int lastFeatureNumber = m_BitmapCounter;
            if (lastFeatureNumber > 0)
            {
                // Image.FromFile keeps the file locked while the image is alive. Returning a copy
                // and disposing the original releases the file for a later delete or overwrite.
                using (Image bitmap = Image.FromFile((bitmapDirectory.FullName + "\\" + ConstructFilename(lastFeatureNumber))))
                {
                    // Puts the cursor at the newest image so that HasNext turns false and
                    // HasPrevious can step back from there.
                    m_LastRequestedBitmapNumber = m_BitmapCounter;
                    return new Bitmap(bitmap); //new needed, as image is freed after method call
                }
            }
            return null;
        }

        public Bitmap GetNextBitmap()
        {
            // Example: with counter 3 and cursor 1, this loads feature2.bmp and the cursor becomes
            // 2. With the cursor at 0, it loads feature1.bmp.
            if (this.HasNext)
            {
                using (Image nextImage = Image.FromFile((bitmapDirectory.FullName + "\\" + this.ConstructFilename(m_LastRequestedBitmapNumber + 1))))
                {
                    m_LastRequestedBitmapNumber = m_LastRequestedBitmapNumber + 1;
                    return new Bitmap(nextImage); //new needed, as image is freed after method call
                }
            }
            return null;
        }

        public Bitmap GetPreviousBitmap()
        {
            // Example: with the cursor at 2, this loads feature1.bmp. At 1 it returns null,
            // because no lower file exists.
            if (this.HasPrevious)
            {
                using (Image previousImage = Image.FromFile((bitmapDirectory.FullName + "\\" + this.ConstructFilename(m_LastRequestedBitmapNumber - 1))))
                {
                    m_LastRequestedBitmapNumber = m_LastRequestedBitmapNumber - 1;
                    return new Bitmap(previousImage); //new needed, as image is freed after method call
                }
            }
            return null;
        }

        /// <summary>
        /// Returns a new bitmap that the caller must dispose. The window times go in a left column
        /// at x=10, and the file, subject and birth-date rows start at half the width.
        /// </summary>
        private Bitmap MakeInfoBitmap(BitmapInfo bitmapInfo, int width, int height)
        {
            Bitmap bitmap = new Bitmap(width, height);
            Graphics graphics = Graphics.FromImage(bitmap);
            Brush textBrush = new SolidBrush(System.Drawing.Color.Black);
            Brush bgBrush = new SolidBrush(System.Drawing.Color.LightBlue);
            Font font = new Font("Microsoft Sans Serif", 10f, FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            Rectangle rectangle = new Rectangle(0, 0, width, height);
            graphics.FillRectangle(bgBrush, rectangle);
            graphics.DrawString("Window: " + bitmapInfo.StartTime.ToString() + " - " + bitmapInfo.EndTime.ToString(), font, textBrush, 10f, 10f);
            float xSideOffset = width * 0.50f;
            graphics.DrawString("File: " + bitmapInfo.Filename, font, textBrush, xSideOffset, 10f);
            graphics.DrawString("Subject: " + bitmapInfo.SubjectInfo, font, textBrush, xSideOffset, 22f);
            graphics.DrawString("Date of birth: " + bitmapInfo.DateOfBirth, font, textBrush, xSideOffset, 34f);
            if (graphics != null)
                graphics.Dispose();
            if (textBrush != null)
                textBrush.Dispose();
            if (bgBrush != null)
                bgBrush.Dispose();
            if (font != null)
                font.Dispose();
            return bitmap;
        }
        private void SaveBitmap(Bitmap bitmap, int bitmapNumber)
        {
            // Writes BMP data to the numbered path in BitmapDirectory, creating the file if it is
            // absent.
            FileStream fileStream = new FileStream(bitmapDirectory.FullName + "\\" + ConstructFilename(bitmapNumber), FileMode.OpenOrCreate);
            bitmap.Save(fileStream, System.Drawing.Imaging.ImageFormat.Bmp);
            fileStream.Close();
        }

        private string ConstructFilename(Int32 bitampNumber)
        {
            // Example: 3 gives "feature3.bmp", the name that SaveBitmap and the loaders share.
            return "feature" + bitampNumber.ToString() + ".bmp";
        }

        /// <summary>
        /// Requires more than one stored image, so a single image never offers paging.
        /// </summary>
        public bool HasNext { get => (m_LastRequestedBitmapNumber < m_BitmapCounter && m_BitmapCounter > 1); }

        public bool HasPrevious { get => (m_LastRequestedBitmapNumber > 1 && m_BitmapCounter > 1); }
    }
}
