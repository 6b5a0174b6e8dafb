/*
 * Starts the configuration manager window and supplies image geometry helpers for device pictures.
 * Program.Main sets up WinForms rendering and runs the EDICConfigMan form until it closes, and
 * DebugMode reports whether the executing assembly was built in the "Debug" configuration.
 * ImageInformation pairs a device type with a standard image and a base rectangle. It derives a
 * grayscale copy of the image on demand and computes rectangles scaled around the base rectangle's
 * center.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Calrito.EDIC.ConfigCtls;
using Calrito.EDIC.ConfigData;
using static Calrito.EDIC.ConfigIF.edicconf7;

namespace Calrito.EDIC.ConfigMan
{
  internal static class Program
  {
    static bool debugEvaluated_ = false;
    static bool debugMode_ = false;
    #region Public Methods
    /// <summary>
    /// Entrance
    /// </summary>
    [STAThread]
    private static void Main()
    {
      // Both rendering settings must be applied before the first window is created;
      // Application.Run then blocks until the main form closes.
      Application.EnableVisualStyles();
      Application.SetCompatibleTextRenderingDefault(false);
      Application.Run(new EDICConfigMan());

    }

    #endregion

    /// <summary>
    /// Reads the assembly's AssemblyConfigurationAttribute and compares its text with "Debug",
    /// storing the outcome in debugMode_.
    /// </summary>
    internal static bool DebugMode()
    {
      if(!debugEvaluated_)
      {
        var debugModeDetector = Assembly.GetExecutingAssembly();
        AssemblyConfigurationAttribute attribute = (AssemblyConfigurationAttribute)Attribute.GetCustomAttribute(debugModeDetector, typeof(AssemblyConfigurationAttribute));
        debugMode_ = (attribute.Configuration == "Debug");
      }
      return debugMode_;
    }
  }

  internal class ImageInformation
  {
    #region public members
    public bool Active = false;
    public Rectangle BaseRectangle;
    public EdicType EdicType;
    public static readonly float SelectRatio = 1.5f;
    public static readonly float BackgroundRatio = 0.7f;
    #endregion

    #region protected members
    public System.Drawing.Image standardImage_ = null;
    protected System.Drawing.Image grayedImage_ = null;

    #endregion
    /// <summary>
    /// SetStandardImage is used rather than the property, so no grayscale copy is built here;
    /// GrayedImage builds it on first read.
    /// </summary>
    public ImageInformation(EdicType EdicType, System.Drawing.Image StandardImage)
    {
      SetStandardImage(StandardImage);

      this.EdicType = EdicType;
    }
    #region public properties
    public System.Drawing.Image StandardImage
    {
      get { return standardImage_; }
      // Unlike SetStandardImage, assigning through the property converts to gray at once, which
      // costs a full pixel pass for every assignment.
      set
      {
        standardImage_ = value;
        //create the greyed image for immediate use
        grayedImage_ = ConvertToGray(value);
      }
    }

    public Point ImageCenter = new Point();
    public Image GrayedImage
    {
      get
      {
        // The grayscale copy is built lazily and then cached until SetStandardImage clears it.
        if (grayedImage_ == null && standardImage_ != null)
        {
          grayedImage_ = ConvertToGray(standardImage_);
        }
        return grayedImage_;
      }

    }

    #endregion
    #region public methods
    public void SetStandardImage(Image img)
    {
      standardImage_ = img;
      grayedImage_= null;
    }
 
    /// <summary>
    /// Integer halving rounds odd sizes down, so a 5-pixel-wide box at Left 10 gives X = 12.
    /// </summary>
    public static Point GetCenter(PictureBox pic)
    {
      Point retVal = new Point(pic.Left + (pic.Width / 2), pic.Top + (pic.Height / 2));
      return retVal;
    }
    public static Point GetCenter(Rectangle rec)
    {
      Point retVal = new Point(rec.Left + (rec.Width / 2), rec.Top + (rec.Height / 2));
      return retVal;
    }
    /// <summary>
    /// Scales the base rectangle held in the box's Tag, not the box's current bounds, and returns
    /// an empty rectangle when there is no box or the Tag is not an ImageInformation.
    /// </summary>
    public static Rectangle GetScaledRect(PictureBox pic, float ratio)
    {
      if (pic == null || !(pic.Tag is ImageInformation))
        return new Rectangle();

      ImageInformation imgInfo = pic.Tag as ImageInformation;
      Rectangle newPictRect = new Rectangle();
      
      newPictRect.Width = (int)(imgInfo.BaseRectangle.Width * ratio);
      newPictRect.Height = (int)(imgInfo.BaseRectangle.Height * ratio);
      Point newPictCenter = GetCenter(imgInfo.BaseRectangle);
      int newLeft = (int)(newPictCenter.X - (newPictRect.Width / 2F));
      int newTop = (int)(newPictCenter.Y - (newPictRect.Height / 2F));
      newPictRect.Location = new Point(newLeft,newTop);
      return newPictRect;
    }
    /// <summary>
    /// Grows or shrinks the base rectangle about its center; for a base of (10,20,100,40) and ratio
    /// 1.5, the size becomes 150x60, the center is (60,40), and the location is (-15,10).
    /// </summary>
    public Rectangle GetScaledRect(float ratio)
    {
      Rectangle newPictRect = new Rectangle();

      newPictRect.Width = (int)(this.BaseRectangle.Width * ratio);
      newPictRect.Height = (int)(this.BaseRectangle.Height * ratio);
      Point newPictCenter = GetCenter(this.BaseRectangle);
      int newLeft = (int)(newPictCenter.X - (newPictRect.Width / 2F));
      int newTop = (int)(newPictCenter.Y - (newPictRect.Height / 2F));
      newPictRect.Location = new Point(newLeft, newTop);
      return newPictRect;
    }

    /// <summary>
    /// Works on a new Bitmap copy, so the source image is not changed. Each pixel with nonzero
    /// alpha gets the mean of R, G and B, so (200,100,30) becomes 110. The three-argument FromArgb
    /// makes such pixels fully opaque, while fully transparent pixels are left unchanged.
    /// </summary>
    static protected Image ConvertToGray(Image img)
    {
      Bitmap b = new Bitmap(img);
      for (int i = 0; i < b.Height; ++i)
      {
        for (int j = 0; j < b.Width; ++j)
        {
          Color c = b.GetPixel(j, i);
          if (c.A != 0)
          {
            int grayscale = (c.R + c.G + c.B) / 3;
            b.SetPixel(j, i, Color.FromArgb(grayscale, grayscale, grayscale));
          }
        }
      }
      return b;

    }
    #endregion


    /// <summary>
    /// Multiplying before dividing keeps integer precision: for a 100x40 base, width 150 gives
    /// 40*150/100 = 60. A zero-width base throws DivideByZeroException.
    /// </summary>
    internal int GetScaledHeigthFromWidth(int Width)
    {
      return BaseRectangle.Height * Width / BaseRectangle.Width;
    }
    internal int GetScaledWidthFromHeigth(int Height)
    {
      return BaseRectangle.Width * Height / BaseRectangle.Height;
    }
  }
}
