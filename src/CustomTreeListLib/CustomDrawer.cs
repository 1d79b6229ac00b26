/*
 * Draws images from an ImageCollection into cell rectangles, looked up by the keys a CellStyle
 * carries. A draw can swap in a color-inverted copy for the hot state. It then picks either the
 * container's size or the image's own size, applies the scale factors set through SetUIScaleFactor
 * and centers the image vertically. Finally it shrinks the caller's rectangle from the left by the
 * drawn width, so a state image, a picture and then text can be laid out one after another in the
 * same rectangle.
 */
namespace CustomTreeListLib;

using System;
using DevExpress.XtraTreeList;
using System.Drawing;
using System.Runtime.InteropServices;

[ComVisible(false)]
internal class CustomDrawer
{
    /// <summary>
    /// When passed to the second constructor, this collection is shared with whoever built it. The
    /// parameterless constructor starts with an empty one, so nothing draws until images are added.
    /// </summary>
    private ImageCollection imageCollection;
    /// <summary>
    /// Both factors start at 1, so no scaling happens until SetUIScaleFactor is called.
    /// </summary>
    private double          dXUIScaleFactor = 1;
    private double          dYUIScaleFactor = 1;

    public CustomDrawer()
    {
        this.imageCollection = new ImageCollection();
    }

    public CustomDrawer(ImageCollection imageCollection)
    {
        this.imageCollection = imageCollection;
    }

    /// <summary>
    /// Returns a new bitmap in which each visible pixel keeps its alpha and has its RGB inverted;
    /// for example, (255,10,200,255) becomes (255,245,55,0). Pixels with alpha 0 are not written
    /// and keep the new bitmap's initial value. The caller owns the copy and must dispose it.
    /// </summary>
    public Bitmap GetHotImage(Bitmap bitmap)
    {
        if (bitmap == null)
        {
            return null;
        }

        Bitmap hotImage = new Bitmap(bitmap.Width,bitmap.Height);

        for (int h=0; h<bitmap.Width; h++)
        {
            for (int w=0; w<bitmap.Height; w++)
            {
                Color c = bitmap.GetPixel(h,w);
                if(c.A!=0)
                {
                    Color newC = Color.FromArgb(c.A,255-c.R,255-c.G,255-c.B);                    
                    hotImage.SetPixel(h,w,newC);
                }
            }
        }

        return hotImage;
    }

    public void DrawPicture(Graphics g, ref System.Drawing.Rectangle r, object ID_Image)
    {
        this.DrawPicture(g, ref r, ID_Image, false, false);
    }

    /// <summary>
    /// Returns without drawing, leaving r unchanged, in three cases: the key has no container, Hot
    /// is set on a non-Bitmap image (GetHotImage then gets null), or inverting throws.
    /// </summary>
    public void DrawPicture(Graphics g, ref System.Drawing.Rectangle r,
        object ID_Image, bool Hot, bool bHoriCenter)
    {
        ImageContainer container = imageCollection[ID_Image];
        if (container == null)
        {
            return;
        }
        System.Drawing.Image img = container.Image;
        if (Hot)
        {
            try
            {
                img = GetHotImage(img as Bitmap);
            }
            catch (Exception)
            {
                return;
            }
        }
        if (img == null)
        {
            return;
        }
        int imageWidth = container.Width;
        int imageHeight = container.Height;
        // A zero or negative width or height in the container means the image is drawn at its own
        // pixel size, unscaled.
        bool useImageDimension = (imageWidth <= 0) || (imageHeight <= 0);

        if (useImageDimension)
        {
            imageWidth = img.Width;
            imageHeight = img.Height;
        }
        this.ApplyUIScale(ref useImageDimension, ref imageWidth, ref imageHeight);
        int x;
        if (!bHoriCenter)
        {
            x = r.X;
        }
        else
        {
            // Example: an r.Width of 40 and a 16-wide image give deltaW 12. An image wider than r
            // is clamped to start at r.X.
            int deltaW = (r.Width - imageWidth) / 2;
            if (deltaW < 0)
            {
                deltaW = 0;
            }
            x = r.X + deltaW;
        }
        int deltaH = (r.Height - imageHeight) / 2;
        if (deltaH < 0)
        {
            deltaH = 0;
        }
        int y = r.Y + deltaH;

        if (useImageDimension)
        {
            g.DrawImageUnscaled(img, x, y);
        }
        else
        {
            g.DrawImage(img, x, y, imageWidth, imageHeight);
        }
        // Only the hot path disposes here; otherwise img is the container's image, which later
        // draws reuse.
        if (Hot)
        {
            // The inverted copy is made for this draw alone.
            img.Dispose();
        }
        // Example: r (0,0,100,20) with a 16-wide image becomes (16,0,84,20).
        r.X += imageWidth;
        r.Width -= imageWidth;
    }

    public bool NeedCustomDraw(CellStyle style)
    {
        if (style == null)
        {
            return false;
        }
        return imageCollection[style.ID_Image] != null || imageCollection[style.ID_ImageState] != null;
    }

    /// <summary>
    /// Works like DrawPicture without horizontal centering, and also writes the drawn position and
    /// size into rCross for the caller. On an early return, rCross is left untouched.
    /// </summary>
    public void DrawStateImage(Graphics g, ref Rectangle r, object ID_ImageState, bool Hot, ref Rect rCross)
    {
        ImageContainer container = imageCollection[ID_ImageState];
        if (container == null)
        {
            return;
        }
        System.Drawing.Image img = container.Image;
        if (Hot)
        {
            try
            {
                img = GetHotImage(img as Bitmap);
            }
            catch (Exception)
            {
                return;
            }
        }
        if (img == null)
        {
            return;
        }

        int imageWidth = container.Width;
        int imageHeight = container.Height;
        bool useImageDimension = (imageWidth <= 0) || (imageHeight <= 0);
        if (useImageDimension)
        {
            imageWidth = img.Width;
            imageHeight = img.Height;
        }
        this.ApplyUIScale(ref useImageDimension, ref imageWidth, ref imageHeight);
        int x = r.X;
        int deltaH = (r.Height - imageHeight) / 2;
        if (deltaH < 0)
        {
            deltaH = 0;
        }
        int y = r.Y + deltaH;

        if (useImageDimension)
        {
            g.DrawImageUnscaled(img, x, y);
        }
        else
        {
            g.DrawImage(img, x, y, imageWidth, imageHeight);
        }
        if (Hot)
        {
            img.Dispose();
        }
        rCross.X = x;
        rCross.Y = y;
        rCross.Width = imageWidth;
        rCross.Height = imageHeight;

        r.X += imageWidth;
        r.Width -= imageWidth;
    }
    
    public void SetUIScaleFactor(double dXScale, double dYScale)
    {
        this.dXUIScaleFactor = dXScale;
        this.dYUIScaleFactor = dYScale;
    }

    /// <summary>
    /// Scale factors below 0.01 are treated as unset and leave the size alone. Scaling happens when
    /// either axis differs from 1 by more than 1%, each axis by its own factor. Example: 1.5 × 1.5
    /// turns 16×16 into 24×24 drawn scaled, and 1.5 × 1.0 turns it into 24×16.
    /// </summary>
    private void ApplyUIScale(ref bool DrawUnscaled, ref int drawWidth, ref int drawHeight)
    {
        if ((this.dXUIScaleFactor < 0.01) || (this.dYUIScaleFactor < 0.01))
        {
            return;
        }

        // 1% margin scale
        if (Math.Abs(this.dXUIScaleFactor - 1.0) > 0.01 || Math.Abs(this.dYUIScaleFactor - 1.0) > 0.01)
        {
            // The cast truncates; for example, 15 × 1.25 = 18.75 is drawn 18 pixels wide.
            drawWidth = (int)(drawWidth * this.dXUIScaleFactor);
            drawHeight = (int)(drawHeight * this.dYUIScaleFactor);
            DrawUnscaled = false; // can't use DrawUnscaled due to UI re-scaling
        }
    }
}
