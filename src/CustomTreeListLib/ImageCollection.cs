/*
 * Maps image keys to ImageContainer objects built from native handles; CustomDrawer reads it by
 * key.
 */
namespace CustomTreeListLib;

using System;
using System.Collections;

[System.Runtime.InteropServices.ComVisible(false)]
internal class ImageCollection : Hashtable
{
    public ImageCollection()
    {
    }

    public void AddImage(Object ID_Image, long lImage, int iImageType, int width, int height)
    {
        ImageContainer container = new ImageContainer(lImage, iImageType, width, height);
        Add(ID_Image, container);
    }
    
    /// <summary>
    /// Hides the Hashtable indexer so that a null key returns null instead of throwing; a missing
    /// or non-container entry also returns null.
    /// </summary>
    public new ImageContainer this [ Object ID_Image ]
    {
        get
        {
            if (ID_Image == null)
            {
                return null;
            }
            return base[ID_Image] as ImageContainer;
        }
    }
}
