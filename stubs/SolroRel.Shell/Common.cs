// Stand-in for the instrument program's shell that loads this plug-in: its menu-node base and theme.
using System;

namespace SolroRel.Common
{
    /// <summary>
    /// Names the menu node under which the shell places a node, and the node it follows.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class TreeNodePartAttribute : Attribute
    {
        public string BaseTreeNode { get; set; }
        public string PreviousTreeNode { get; set; }
    }

    /// <summary>
    /// A menu node: the shell shows it by Name, enables it by IsEanbled and calls Execute on a
    /// click.
    /// </summary>
    public abstract class TreeNodePart
    {
        protected TreeNodePart(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public bool IsEanbled { get; protected set; }

        public virtual void Execute()
        {
        }
    }

    public static class XamlHeper
    {
        private static string _themeStyle = "Default";

        /// <summary>
        /// The name of the shell's current skin.
        /// </summary>
        public static string ThemeStyle
        {
            get { return _themeStyle; }
            set { _themeStyle = value; }
        }
    }
}
