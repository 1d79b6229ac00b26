/*
 * Holds the drawing settings for one cell, row, column or column header as public fields: font,
 * colors, indents, image keys, text and alignment. Callers change it through the Set methods or by
 * writing fields directly. Drawing code reads the fields and the brush properties. The copy
 * constructor clones every field, so a style can start from another and then be adjusted on its
 * own.
 */
namespace CustomTreeListLib;

using System;
using System.Drawing;
using DevExpress.Utils;

[System.Runtime.InteropServices.ComVisible(false)]
internal class CellStyle
{
    public string FontName;
    public float FontSize;
    public byte FontGdiCharSet;
    public bool FontBold;
    public bool Shade;
    public bool PicHCenter;
    public bool FontUnderLine;
    public int TextIndent;
    public int ImageIndent;
    public Color BackColor;
    public Color ForeColor;
    public Color SelectedBackColor;
    public Color SelectedForeColor;
    /// <summary>
    /// These are keys into an ImageCollection, not images; CustomDrawer looks them up, and a null
    /// or unknown key draws nothing.
    /// </summary>
    public Object ID_Image;
    public Object ID_ImageState;
    public string DisplayText;
    public HorzAlignment Horz_Alignment;

    /// <summary>
    /// Each read allocates a new SolidBrush that the caller owns and should dispose. An empty
    /// BackColor, which is the state before any color is set, gives null.
    /// </summary>
    public Brush BackBrush
    {
        get
        {
            if (this.BackColor.IsEmpty)
            {
                return null;
            }
            else
            {
                return new System.Drawing.SolidBrush(this.BackColor);
            }
        }
    }

    /// <summary>
    /// Same rule as BackBrush, applied to ForeColor.
    /// </summary>
    public Brush ForeBrush
    {
        get
        {
            if (this.ForeColor.IsEmpty)
            {
                return null;
            }
            else
            {
                return new System.Drawing.SolidBrush(this.ForeColor);
            }
        }
    }
    /// <summary>
    /// Unlike the brushes, this never returns null and builds a new Pen on every read, even from an
    /// empty BackColor.
    /// </summary>
    public Pen BackPen
    {
        get
        {
            return new Pen(this.BackColor);
        }
    }

    public CellStyle()
    {
        FontBold = false;
        Shade = false;
        PicHCenter = false;
        FontUnderLine = false;
        TextIndent = 0;
        ImageIndent = 0;
    }

    /// <summary>
    /// A null source leaves the defaults, which match those of the parameterless constructor. Image
    /// keys and strings are copied as references, so both styles point at the same key objects.
    /// </summary>
    public CellStyle(CellStyle style)
    {
        if (style != null)
        {
            FontName = style.FontName;
            FontSize = style.FontSize;
            FontGdiCharSet = style.FontGdiCharSet;
            this.BackColor = style.BackColor;
            this.ForeColor = style.ForeColor;
            this.SelectedBackColor = style.SelectedBackColor;
            this.SelectedForeColor = style.SelectedForeColor;
            this.ID_Image = style.ID_Image;
            this.ID_ImageState = style.ID_ImageState;
            this.DisplayText = style.DisplayText;
            this.Horz_Alignment = style.Horz_Alignment;
            this.PicHCenter = style.PicHCenter;
            this.Shade = style.Shade;
            this.FontBold = style.FontBold;
            this.FontUnderLine = style.FontUnderLine;
            this.TextIndent = style.TextIndent;
            this.ImageIndent = style.ImageIndent;
            this.RenderAsDropDownButton = style.RenderAsDropDownButton;
        }
    }

    public bool RenderAsDropDownButton 
    { 
        get; set; 
    }

    // individual setting
    public void SetFontBold(bool bold)
    {
        FontBold = bold;
    }

    public void SetShade(bool bshade)
    {
        Shade = bshade;
    }

    public void SetPicHCenter(bool bcenter)
    {
        PicHCenter = bcenter;
    }

    public void SetFontUnderLine(bool bunderline)
    {
        FontUnderLine = bunderline;
    }

    /// <summary>
    /// Negative indents are ignored and the previous value stays; for example, SetTextIndent(-4)
    /// after SetTextIndent(6) leaves 6.
    /// </summary>
    public void SetTextIndent(int textIndent)
    {
        if (textIndent >= 0)
        {
            TextIndent = textIndent;
        }
    }

    public void SetImageIndent(int imageIndent)
    {
        if (imageIndent >= 0)
        {
            ImageIndent = imageIndent;
        }
    }

    /// <summary>
    /// Reads the int with red in the low byte, as a Win32 COLORREF does, and swaps red and blue
    /// into a Color. The alpha byte is dropped, so the result is always opaque. Example: 0x000000FF
    /// gives red (255,0,0), and 0x00FF0000 gives blue.
    /// </summary>
    public void SetBackColor(int iBackColor)
    {
        Color c = Color.FromArgb(iBackColor);
        this.BackColor = Color.FromArgb(c.B, c.G, c.R);
    }

    /// <summary>
    /// Same byte swap as SetBackColor; both selected-state setters below use it too.
    /// </summary>
    public void SetForeColor(int iForeColor)
    {
        Color c = Color.FromArgb(iForeColor);
        this.ForeColor = Color.FromArgb(c.B, c.G, c.R);
    }

    public void SetSelectedBackColor(int iSelectedBackColor)
    {
        Color c = Color.FromArgb(iSelectedBackColor);
        this.SelectedBackColor = Color.FromArgb(c.B, c.G, c.R);
    }

    public void SetSelectedForeColor(int iSelectedForeColor)
    {
        Color c = Color.FromArgb(iSelectedForeColor);
        this.SelectedForeColor = Color.FromArgb(c.B, c.G, c.R);
    }

    public void SetFontName(string fontName)
    {
        FontName = fontName;
    }

    public void SetFontSize(float fontSize)
    {
        FontSize = fontSize;
    }

    public void SetFontGdiCharSet(byte fontGdiCharSet)
    {
        FontGdiCharSet = fontGdiCharSet;
    }

    public void SetPicture(Object ID_Image)
    {
        this.ID_Image = ID_Image;
    }

    public void SetDisplayText(string displayText)
    {
        DisplayText = displayText;
    }

    public void SetStateImage(Object ID_ImageState)
    {
        this.ID_ImageState = ID_ImageState;
    }

    public object GetStateImageID()
    {
        return this.ID_ImageState;
    }
}
