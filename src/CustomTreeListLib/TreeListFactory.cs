/*
 * Static factory that returns a new TreeControlDotNET as ITreeControlDotNET; its private
 * constructor blocks instantiation.
 */
using System;


namespace CustomTreeListLib
{
    public class TreeListFactory
    {
        private TreeListFactory()
        {

        }

        [System.CLSCompliant(false)]
        public static ITreeControlDotNET CreateTreeList ()
        {
            return new TreeControlDotNET();
        }
    }
}
