// Stand-in for the UIWidgets asset's tree data (namespace UIWidgets): TreeNode<TItem> and TreeViewItem.
using System.Collections.Generic;
using UnityEngine;

namespace UIWidgets
{
    public class TreeNode<TItem>
    {
        public TItem Item;
        public List<TreeNode<TItem>> Nodes;
        public bool IsExpanded;

        public TreeNode(TItem item, List<TreeNode<TItem>> nodes = null, bool isExpanded = false)
        {
            Item = item;
            Nodes = nodes;
            IsExpanded = isExpanded;
        }
    }

    public class TreeViewItem
    {
        public string Name;
        public Sprite Icon;

        public TreeViewItem(string name, Sprite icon = null)
        {
            Name = name;
            Icon = icon;
        }
    }
}
