/*
 * Builds tab-separated text from a tree list's visible columns. The constructor writes a header
 * line of column captions, and each Execute call appends one line of a node's values in
 * visible-column order. GetNodesText returns everything collected so far, less the final line
 * break. The header therefore comes first, node lines follow in the order Execute is called, and
 * the text is read last.
 */
using CustomTreeListLib;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;
using System;
using System.Runtime.InteropServices;

namespace CustomTreeListLib
{
    [ComVisible(false)]
    internal class GetDataOperation : TreeListOperation
    {
        private TreeListColumn[] columns;
        private TreeList treelist;
        private string nodestext;

        public GetDataOperation(TreeList tlist)
        {
            this.treelist = tlist;
            columns = new TreeListColumn[tlist.VisibleColumns.Count];
            this.nodestext = string.Empty;
            for (int i = 0; i < tlist.VisibleColumns.Count; i++)
            {
                columns[i] = tlist.GetColumnByVisibleIndex(i);
                this.nodestext += columns[i].Caption + "\t";
            }
            // Drops the tab left after the last caption, so captions A and B give A, tab, B, then
            // CRLF. With no visible columns nothing is removed, and the header is only CRLF.
            if (nodestext.EndsWith("\t"))
            {
                this.nodestext = nodestext.Remove(nodestext.Length - "\t".Length, "\t".Length);
            }
            this.nodestext += "\r\n";
        }

        public string GetNodesText()
        {
            if (this.nodestext.EndsWith("\r\n"))
            {
                // Trimming changes the stored field, not just the returned string, so the text
                // stays trimmed after the call.
                this.nodestext = nodestext.Remove(nodestext.Length - "\r\n".Length, "\r\n".Length);
            }
            return this.nodestext;
        }
        public override void Execute(TreeListNode node)
        {
            string[] data = new string[treelist.VisibleColumns.Count];
            for (int i = 0; i < treelist.VisibleColumns.Count; i++)
            {
                columns[i] = node.TreeList.GetColumnByVisibleIndex(i);
                // A null value becomes an empty field, so every node line has as many fields as
                // the header has captions.
                if (node.GetValue(columns[i]) != null)
                {
                    data[i] = node.GetValue(columns[i]).ToString();
                }
                else
                {
                    data[i] = "";
                }
                this.nodestext += data[i] + "\t";
            }
            if (nodestext.EndsWith("\t"))
            {
                // Removes the separator after the last field, giving each node line the same
                // layout as the header line.
                this.nodestext = nodestext.Remove(nodestext.Length - "\t".Length, "\t".Length);
            }
            this.nodestext += "\r\n";
        }
    }
}
