/*
 * Lets the user place cities by clicking the canvas and then runs the route search on them. Each
 * click creates a Genome named by its index and draws it at once. The run button builds a
 * Population from the text boxes and loops CheckLastPopulation then GetNewGeneration on the UI
 * thread, redrawing only when the best route changes, and finally draws the best route in red.
 * Reset empties both the city list and the canvas.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace WpfGA
{
    /// <summary>
    /// Interaction logic for Page1.xaml
    /// </summary>
    public partial class Page1 : Page
    {
        List < Genome > Cities = new List<Genome>();
        protected BitmapSource Bmp;

        public Page1()
        {
            InitializeComponent();
        }

        public void ResetCanvas()
        {
            pbCanvas.Children.Clear();
        }

        private void btnDoIt_Click(object sender, RoutedEventArgs e)
        {
            Population pop = null;
            ResetCanvas();
            DrawCities();
            // At least two cities are required; with fewer, nothing runs but the completion
            // message still shows.
            if (Cities.Count > 1)
            {
                // Text that is not a number, or a population of fewer than one route, is reported
                // instead of run; mutationP is parsed with the current culture's decimal separator.
                int populationSize, iterations;
                double mutationP;
                if (!int.TryParse(tbPopulationSize.Text, out populationSize) || populationSize < 1
                    || !int.TryParse(tbIterations.Text, out iterations)
                    || !double.TryParse(tbMutationP.Text, out mutationP))
                {
                    MessageBox.Show("Параметры должны быть числами, размер популяции не меньше 1");
                    return;
                }

                string crossoverType = cbCrossoverType.Text;

                pop = new Population(populationSize, Cities, iterations, mutationP, crossoverType);
                CoolDrawer drawer = new CoolDrawer();
                Chromosome lastBestChromosome = null;
                while (pop.CheckLastPopulation())
                {
                    if (lastBestChromosome == null) lastBestChromosome = pop.BestChromosome;
                    // BestChromosome is replaced by a new object only when a shorter route is
                    // found, so a reference change means an improvement.
                    if (pop.BestChromosome != lastBestChromosome)
                    {
                        lastBestChromosome = pop.BestChromosome;
                        ResetCanvas();   
                        drawer.AddLine(pop.DrawBestInPoppulation(Color.FromArgb(255, 128, 128, 255), 2));
                        foreach (var line in drawer.Draw())
                        {
                            pbCanvas.Children.Add(line);
                        }
                        // Cities are drawn after the lines so their markers sit on top.
                        DrawCities();
                        pbCanvas.InvalidateVisual();
                        System.Threading.Thread.Sleep(400);
                        // The search runs on the UI thread; processing the dispatcher queue at
                        // idle priority lets the pending redraw reach the screen before the next
                        // generation, and Sleep keeps each improvement visible for 400 ms.
                        Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.SystemIdle, new System.Threading.ThreadStart(delegate { }));
                    }
                    pop.GetNewGeneration();
                }

                ResetCanvas();
                pbCanvas.Children.Add(pop.DrawBestInPoppulation(Color.FromRgb(255, 0, 0), 2));
                DrawCities();
            }
            MessageBox.Show("Алгоритм завершил свою работу");
        }

        protected void DrawCities()
        {
            foreach (Genome city in Cities)
            {
                pbCanvas.Children.Add(city.Draw());
            }
        }

        private void btnReset_Click(object sender, RoutedEventArgs e)
        {
            Cities.Clear();
            ResetCanvas();
        }

        private void pbCanvas_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Point clickPoint = e.GetPosition(pbCanvas);
            // The name is the city's index in Cities at the time of the click; coordinates are
            // truncated to whole pixels.
            Genome genome = new Genome((int)clickPoint.X, (int)clickPoint.Y, Cities.Count.ToString());
            pbCanvas.Children.Add(genome.Draw());
            Cities.Add(genome);
        }
    }
}
