// Stand-in for the commercial grid library (see README): menu items, shown as a context menu.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace DevExpress.Utils.Menu
{
    public class DXMenuItem
    {
        private readonly EventHandler click;

        public DXMenuItem(string caption, EventHandler click, Image image)
        {
            Caption = caption;
            this.click = click;
            Image = image;
        }

        public string Caption { get; set; }
        public Image Image { get; set; }
        public bool Enabled { get; set; } = true;
        public bool BeginGroup { get; set; }
        public object Tag { get; set; }

        /// <summary>
        /// Does what the item is for: calls its click handler.
        /// </summary>
        public virtual void GenerateClickEvent()
        {
            click?.Invoke(this, EventArgs.Empty);
        }
    }

    public class DXSubMenuItem : DXMenuItem
    {
        public DXSubMenuItem() : this("")
        {
        }

        public DXSubMenuItem(string caption) : base(caption, null, null)
        {
            Items = new DXMenuItemCollection(this);
        }

        public DXMenuItemCollection Items { get; private set; }
    }

    public class DXPopupMenu : DXSubMenuItem
    {
    }

    public class DXMenuItemCollection : IEnumerable<DXMenuItem>
    {
        private readonly List<DXMenuItem> list = new List<DXMenuItem>();

        public DXMenuItemCollection(DXSubMenuItem owner)
        {
        }

        public int Count { get { return list.Count; } }
        public DXMenuItem this[int index] { get { return list[index]; } }

        public int Add(DXMenuItem item)
        {
            list.Add(item);
            return list.Count - 1;
        }

        public void Remove(DXMenuItem item)
        {
            list.Remove(item);
        }

        public void RemoveAt(int index)
        {
            list.RemoveAt(index);
        }

        /// <summary>
        /// Both update calls have empty bodies in this stub, so nothing is batched. Each Add or
        /// Remove takes effect at once, unlike the library, which holds back change notifications
        /// until EndUpdate.
        /// </summary>
        public void BeginUpdate()
        {
        }

        public void EndUpdate()
        {
        }

        public IEnumerator<DXMenuItem> GetEnumerator()
        {
            return list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
