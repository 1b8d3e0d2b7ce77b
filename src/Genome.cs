/*
 * Holds one city, its canvas position and name, and builds the circle marker drawn for it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace WpfGA
{
    class Genome
    {
        public Point CityCoords { get; protected set; }
        public string Name { get; protected set; }

        public Genome(int x, int y, string name)
        {
            CityCoords = new Point(x, y);
            Name = name;
        }


        public UIElement Draw()
        {
            System.Windows.Shapes.Ellipse el = new System.Windows.Shapes.Ellipse();
            el.ToolTip = Name;
            SolidColorBrush brush = new SolidColorBrush();
            brush.Color = Color.FromArgb(255, 255, 255, 0);
            el.Fill = brush;
            el.StrokeThickness = 2;
            el.Stroke = Brushes.Black;
            el.Width = 16;
            el.Height = 16;
            // Offsets by half the 16-pixel size so the circle is centred on the city's point
            // instead of hanging from it.
            Canvas.SetTop(el, CityCoords.Y - 8);
            Canvas.SetLeft(el, CityCoords.X - 8);

            return el;
        }
    }
}
