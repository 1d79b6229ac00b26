/*
 * Turns a native handle, passed as a number, into a managed Image, reading it as an HBITMAP or an
 * HICON according to the type code. It also stores the size to draw the image at.
 */
namespace CustomTreeListLib;

using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraTreeList;

[System.Runtime.InteropServices.ComVisible(false)]
internal class ImageContainer
{
    public System.Drawing.Image Image;
    public int Width;
    public int Height;
    
    public ImageContainer(long lImage, int iImageType, int width, int height)
    {
        IntPtr ptrImage = new IntPtr(lImage);
        // A type code matching neither case leaves Image null, and CustomDrawer then draws nothing
        // for this key.
        switch ((CustomTreeListLib.ImageType)iImageType)
        {
        case ImageType.Bitmap:
            Image = System.Drawing.Image.FromHbitmap(ptrImage);
            break;
        case ImageType.Icon:
            Image = System.Drawing.Bitmap.FromHicon(ptrImage);
            break;
        }

        Width = width;
        Height = height;
    }
}
