using System.Collections.Generic;
using System.Windows.Forms;

namespace Ixbeto.MPMM.UI
{
    /// <summary>
    /// Caches the tree's nodes by page id as they are found.
    /// </summary>
    public class NodeController
    {
        private static Dictionary<int, ContentNode> _nodes = new Dictionary<int, ContentNode>();

        /// <summary>
        /// The page's node when it is still in the tree, else a search of the tree; null when absent.
        /// </summary>
        public static ContentNode Find(TreeView tree, int id)
        {
            ContentNode node;
            if (_nodes.TryGetValue(id, out node))
            {
                TreeNode top = node;
                while (top.Parent != null)
                    top = top.Parent;
                if (tree.Nodes.Contains(top))
                    return node;
            }
            node = search(tree.Nodes, id);
            if (node != null)
                _nodes[id] = node;
            return node;
        }

        private static ContentNode search(TreeNodeCollection nodes, int id)
        {
            foreach (ContentNode node in nodes)
            {
                ContentNode found = node.NodeContent.ID == id ? node : search(node.Nodes, id);
                if (found != null)
                    return found;
            }
            return null;
        }

        public static void Clear(ContentType type)
        {
            List<int> ids = new List<int>();
            foreach (KeyValuePair<int, ContentNode> entry in _nodes)
            {
                if (entry.Value.NodeContent.DocumentType == type)
                    ids.Add(entry.Key);
            }
            foreach (int id in ids)
                _nodes.Remove(id);
        }
    }
}
