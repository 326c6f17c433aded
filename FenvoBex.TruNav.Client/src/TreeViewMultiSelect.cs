/*
 * Keeps its own list of selected nodes beside the TreeView's single native selection and shows
 * that list by recolouring nodes. A click passes through OnBeforeSelect, which handles Ctrl-click
 * on a node that is already selected by cancelling the native selection, and then OnAfterSelect,
 * which rebuilds the list from the modifier keys. Each change unpaints the old set, updates the
 * list, repaints, and then raises NodeSelectionChanged with the list itself rather than a copy.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// A TreeView whose nodes can be selected together with Ctrl (toggle) and Shift (range among
    /// siblings). SingleNodeSelect limits it to one node. Every change of the selection is raised
    /// as NodeSelectionChanged with the selected nodes.
    /// </summary>
    public class TreeViewMultiSelect : TreeView
    {
        public delegate void NodeSelectionHandler(List<TreeNode> selectedNodes);

        public event NodeSelectionHandler NodeSelectionChanged;

        private List<TreeNode> _selectedNodes = new List<TreeNode>();

        public bool SingleNodeSelect { get; set; }

        public List<TreeNode> SelectedNodes
        {
            get { return _selectedNodes; }
            set
            {
                // The old nodes are unpainted before the list is replaced, or they would keep the
                // highlight colours.
                RemovePaint();
                _selectedNodes = value ?? new List<TreeNode>();
                Paint();
                FireNodeSelectionChanged();
            }
        }

        protected override void OnBeforeSelect(TreeViewCancelEventArgs e)
        {
            base.OnBeforeSelect(e);
            if (!SingleNodeSelect && (ModifierKeys & Keys.Control) == Keys.Control && _selectedNodes.Contains(e.Node))
            {
                // Ctrl-click on a selected node takes it out of the selection.
                e.Cancel = true;
                RemovePaint();
                _selectedNodes.Remove(e.Node);
                Paint();
                FireNodeSelectionChanged();
            }
        }

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            base.OnAfterSelect(e);
            // The old set is unpainted first because several of the branches below replace the
            // list.
            RemovePaint();
            bool control = (ModifierKeys & Keys.Control) == Keys.Control;
            bool shift = (ModifierKeys & Keys.Shift) == Keys.Shift;
            // An empty list has no anchor for a Shift range, so the click starts a new selection.
            if (SingleNodeSelect || (!control && !shift) || _selectedNodes.Count == 0)
            {
                _selectedNodes = new List<TreeNode> { e.Node };
            }
            else if (control)
            {
                if (!_selectedNodes.Contains(e.Node))
                {
                    _selectedNodes.Add(e.Node);
                }
            }
            else
            {
                // The range runs from the last node in the list (the one most recently added) to
                // the clicked node, with both ends included. Example: with the last node at index
                // 1, a Shift-click on index 4 under the same parent adds 2, 3 and 4, because 1 is
                // already in the list.
                TreeNode last = _selectedNodes[_selectedNodes.Count - 1];
                if (last.Parent == e.Node.Parent)
                {
                    int from = System.Math.Min(last.Index, e.Node.Index);
                    int to = System.Math.Max(last.Index, e.Node.Index);
                    // Top-level nodes have no Parent, so their siblings are the tree's own Nodes.
                    TreeNodeCollection siblings = e.Node.Parent == null ? Nodes : e.Node.Parent.Nodes;
                    for (int i = from; i <= to; i++)
                    {
                        if (!_selectedNodes.Contains(siblings[i]))
                        {
                            _selectedNodes.Add(siblings[i]);
                        }
                    }
                }
                else
                {
                    // Nodes under different parents cannot form a range, so the click starts a new
                    // selection.
                    _selectedNodes = new List<TreeNode> { e.Node };
                }
            }
            Paint();
            FireNodeSelectionChanged();
        }

        private void Paint()
        {
            foreach (TreeNode node in _selectedNodes)
            {
                node.BackColor = SystemColors.Highlight;
                node.ForeColor = SystemColors.HighlightText;
            }
        }

        private void RemovePaint()
        {
            foreach (TreeNode node in _selectedNodes)
            {
                // Nodes go back to the tree's colours, not to any colours they had before they
                // were selected.
                node.BackColor = BackColor;
                node.ForeColor = ForeColor;
            }
        }

        private void FireNodeSelectionChanged()
        {
            if (NodeSelectionChanged != null)
            {
                NodeSelectionChanged(_selectedNodes);
            }
        }
    }
}
