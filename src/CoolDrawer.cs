/*
 * Keeps the five most recent route shapes and fades the older ones. Draw sets each opacity to the
 * square of position over count, so five lines get 0.04, 0.16, 0.36, 0.64 and 1, with the newest
 * opaque.
 */
using System.Collections.Generic;
using System.Windows;

namespace WpfGA
{
    class CoolDrawer
    {
        protected float LevelOpacity;
        protected List<UIElement> Lines = new List<UIElement>();

        public void AddLine(UIElement line)
        {
            Lines.Add(line);
            if (Lines.Count > 5) Lines.RemoveAt(0);
            LevelOpacity = 1f / Lines.Count;
        }

        public List<UIElement> Draw()
        {
            for (int i = 0; i < Lines.Count; i++)
            {
                Lines[i].Opacity = (i + 1) * LevelOpacity * (i + 1) * LevelOpacity;
                
            }
            return Lines;
        }
    }
}
