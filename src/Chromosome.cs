/*
 * Represents one candidate route as an ordered list of city genomes and scores it. The constructor
 * copies the given genomes into its own list and measures the open path length. Population calls
 * UpdateFitness with the population's longest distance, then UpdateParams with the fitness total,
 * so the two must run in that order each generation. CompareTo orders routes by distance, shortest
 * first.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace WpfGA
{
    /// <summary>
    /// экземпляр класа описываеткромосому
    /// </summary>
    class Chromosome:IComparable
    {
        /// <summary>
        /// The order of this list is the route; mutation swaps entries in place and then calls
        /// GetDistance to refresh DistanceValue and Path.
        /// </summary>
        public List<Genome> Genomes = new List<Genome>();
        public double Fitness { get; protected set; }
        public double RouletteSectionProbability { get; protected set; }
        public int DeterministicSamplingProbability { get; protected set; }
        public double DistanceValue { get; protected set; }
        public string Path;


        public Chromosome(List<Genome> genomes){
            foreach(var item in genomes)
            {
                Genomes.Add(item);
            }
            DistanceValue = GetDistance();
        }


        public void UpdateParams(double fitnessSummation, int populationSize){
            RouletteSectionProbability = Fitness / fitnessSummation;
            // Fitness share times population size, rounded down, plus one; e.g. a share of 0.25 in
            // a population of 10 gives 3. GetNewGeneration divides these values by the best
            // route's value.
            DeterministicSamplingProbability = (int)(RouletteSectionProbability * populationSize)+1 ;
        }


        public void UpdateFitness(double maxDistance){
            // Longer routes score lower; the longest in the population scores 0.
            Fitness = maxDistance - DistanceValue;
        }


        /// <summary>
        /// Sums straight-line distances between consecutive cities without returning to the first,
        /// and rebuilds Path alongside; needs at least one genome.
        /// </summary>
        public double GetDistance(){
            double dist = 0;
            Path = Genomes[0].Name;
            for (int i = 0; i < Genomes.Count-1; i++)
            {
                dist += Math.Sqrt(
                                    ((Genomes[i].CityCoords.X - Genomes[i+1].CityCoords.X) 
                                        * (Genomes[i].CityCoords.X - Genomes[i+1].CityCoords.X))
                                  + ((Genomes[i].CityCoords.Y - Genomes[i+1].CityCoords.Y) 
                                        * (Genomes[i].CityCoords.Y - Genomes[i+1].CityCoords.Y)));
                Path = Path + " → " + Genomes[i+1].Name;
            }
            DistanceValue = dist;
            return dist;
        }


        public int CompareTo(object obj)
        {
            var item = obj as Chromosome;
            if (DistanceValue > item.DistanceValue)
            {
                return 1;
            }
            if (DistanceValue == item.DistanceValue)
            {
                return 0;
            }
            return -1;
        }

        public UIElement Draw(Color color, float lineWidth)
        {
            
            System.Windows.Shapes.Polyline el = new System.Windows.Shapes.Polyline();
            el.ToolTip = "Растояние: " + DistanceValue.ToString("0.00");
            SolidColorBrush brush = new SolidColorBrush(color);
            el.StrokeThickness = 4;
            el.Stroke = brush;
            foreach (var genome in Genomes)
            {
                el.Points.Add(genome.CityCoords);
            }
            return el;
        }
    }
}
