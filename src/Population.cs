/*
 * Runs a genetic search for a short path through the given cities. The constructor fills the
 * population with random orderings. Callers then alternate two calls. CheckLastPopulation scores,
 * sorts, trims to size and tracks the best route. GetNewGeneration selects parents, appends their
 * children and mutates, and it relies on the sorting and sampling values the check just set. The
 * chromosome list grows past the set size after each new generation and is cut back at the next
 * check. Randomness comes from the shared Utils.GlobalRandom.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace WpfGA
{
    class Population
    {
        protected delegate Chromosome CrossoverDelegateFunction(Chromosome parent1, Chromosome parent2);
        protected List<Chromosome> Chromosomes = new List<Chromosome>();
        protected int Iterations;
        protected double MutationProbability;
        /// <summary>
        /// Number of consecutive checks without a shorter best route; compared with Iterations to
        /// decide when to stop.
        /// </summary>
        protected int BestChromosomeRepeatingCount;
        protected int PopulationSize;
        public Chromosome BestChromosome { get; protected set; }
        protected Func<Chromosome, Chromosome, Chromosome> CrossoverFunction;


        public Population(int populationSize, List<Genome> cities, int iterations, double mutationP, string crossoverType)
        {
            PopulationSize = populationSize;
            Iterations = iterations;
            MutationProbability = mutationP;
            // Only this exact text picks order crossover; any other value, including an empty
            // selection, picks greedy subtour crossover.
            if (crossoverType == "Order crossover")
            {
                CrossoverFunction = OrderCrossover;
            }
            else
            {
                CrossoverFunction = GreadySubtourCrossover;
            }
            //Создание начальной популяциии
            for (int i = 0; i < PopulationSize; i++)
            {
                var genomes = new List<Genome>();

                int[] mask = Utils.GetRandomPermutationMask(cities.Count);
                for(int j = 0; j< mask.Length; j++)
                {
                    genomes.Add(cities[mask[j]]);
                }
                var chromosome = new Chromosome(genomes);
                Chromosomes.Add(chromosome);
            }
        }


        public bool CheckLastPopulation(){
            double fitnessSummation = GetFitnessSummation();
            foreach (var chrom in Chromosomes)
            {
                chrom.UpdateParams(fitnessSummation, Chromosomes.Count);
            }
            Chromosomes.Sort();
            // The list is sorted ascending by distance, so keeping the first PopulationSize
            // entries drops the longest routes, including children added by the previous
            // generation.
            if (Chromosomes.Count > PopulationSize) Chromosomes = Chromosomes.GetRange(0, PopulationSize);
            if (BestChromosome != null)
            {
                if (BestChromosome.DistanceValue > Chromosomes[0].DistanceValue)
                {
                    BestChromosomeRepeatingCount = 0;
                    // Copies the genome list so that later in-place mutation of Chromosomes[0]
                    // cannot alter the recorded best.
                    BestChromosome = new Chromosome(Chromosomes[0].Genomes);
                }
                else
                {
                    BestChromosomeRepeatingCount++;
                }
            }
            else
            {
                BestChromosome = new Chromosome(Chromosomes[0].Genomes);
            }

            // For example, Iterations of 100 stops after 101 checks in a row without improvement.
            if (BestChromosomeRepeatingCount > Iterations)
                return false;
            return true;
        }

        public void GetNewGeneration(){
            var selection = new List<Chromosome>();

            // After the sort, Chromosomes[0] is the shortest route and has the largest sampling
            // value. Each ratio is therefore at most 1 and the best is always chosen; a route with
            // value 1 against a best of 3 is chosen with probability 1/3.
            double etalonProb = Chromosomes[0].DeterministicSamplingProbability;
            foreach(var chromo in Chromosomes)
            {
                if(Utils.HasEventHappened(chromo.DeterministicSamplingProbability / etalonProb))
                {
                    selection.Add(chromo);
                }
            }
           
            // Dropping the last entry leaves an even count so every chromosome has a partner in
            // Crossover.
            if(selection.Count % 2 == 1)
            {
                selection.RemoveAt(selection.Count - 1);
            }

            // Swaps each position i with the random position mask[i] to reorder the pool before
            // pairing.
            int[] mask = Utils.GetRandomPermutationMask(selection.Count);
            for (int i = 0; i < mask.Length; i++)
            {
                var tmp = selection[mask[i]];
                selection[mask[i]] = selection[i];
                selection[i] = tmp;
            }

            
           
            Chromosomes.AddRange( Crossover(selection));
            // Mutation covers the whole list, parents and new children alike.
            SimpleMutation(Chromosomes);
        }

        protected double GetMaxDistanceValue()
        {
            double maxLen = 0;
            foreach (var item in Chromosomes)
            {
                if (item.DistanceValue > maxLen)
                {
                    maxLen = item.DistanceValue;
                }
            }
            return maxLen;
        }

        /// <summary>
        /// Recomputes each fitness against the current longest route and returns their total; e.g.
        /// distances 10, 20 and 30 give fitnesses 20, 10 and 0, total 30.
        /// </summary>
        protected double GetFitnessSummation()
        {
            double summ = 0;
            double maxDist = GetMaxDistanceValue();
            foreach (var chrom in Chromosomes)
            {
                chrom.UpdateFitness(maxDist);
                summ += chrom.Fitness;
            }
            return summ;
        }


        /// <summary>
        /// Builds one child from a random city of parentA. It grows leftward following parentA's
        /// order and rightward following parentB's order until each side meets a city already
        /// taken, then adds the leftover cities in parentA's order at a random end. Example with A
        /// = 0 1 2 3, B = 2 0 3 1 and start city 2: left adds 1, right adds 0 and then 3, then both
        /// sides stop, giving 1 2 0 3.
        /// </summary>
        protected Chromosome GreadySubtourCrossover(Chromosome parentA, Chromosome parentB)
        {
            bool okToLeft = true;
            bool okToRight = true;
            int indexCurA = Utils.GlobalRandom.Next(parentA.Genomes.Count);
            int indexCurB;
            var curGenome = parentA.Genomes[indexCurA];
            indexCurB = parentB.Genomes.IndexOf(curGenome);
            var subtour = new List<Genome>();
            subtour.Add(curGenome);

            while (okToLeft || okToRight)
            {
                // Both indexes wrap modulo the route length; adding Count before subtracting keeps
                // the left step from going negative.
                indexCurA = (indexCurA + parentA.Genomes.Count - 1) % parentA.Genomes.Count;
                indexCurB = (indexCurB + parentB.Genomes.Count + 1) % parentB.Genomes.Count;
                if (okToLeft)
                {
                    var pathA = parentA.Genomes[indexCurA];
                    if (!subtour.Contains(pathA))
                    {
                        subtour.Insert(0, pathA);
                    }
                    else
                    {
                        okToLeft = false;
                    }
                }
                if (okToRight)
                {
                    var pathB = parentB.Genomes[indexCurB];
                    if (!subtour.Contains(pathB))
                    {
                        subtour.Add(pathB);
                    }
                    else
                    {
                        okToRight = false;
                    }
                }
            }
            //если осталось меньше пути чтобы дополнить.
            if (subtour.Count < parentA.Genomes.Count)
            {
                foreach (var genome in parentA.Genomes)
                {
                    if (!subtour.Contains(genome))
                    {
                        if (Utils.HasEventHappened(.5))
                        {
                            subtour.Add(genome);
                        }
                        else
                        {
                            subtour.Insert(0, genome);
                        }
                        if (subtour.Count == parentA.Genomes.Count)
                        {
                            break;
                        }
                    }
                }
            }
            return new Chromosome(subtour);
        }


        /// <summary>
        /// Copies a block of n/3 cities from parentA, then walks parentB from just after the block,
        /// wrapping around, and adds each city not yet present. Cities reached before the wrap are
        /// appended and those after it are inserted at the front, so the block keeps its original
        /// positions. Example with 6 cities and indexLeft 1: A[1] and A[2] are kept, three cities
        /// are appended after them and one is inserted at 0, leaving the block at positions 1 and
        /// 2.
        /// </summary>
        protected Chromosome OrderCrossover(Chromosome parentA, Chromosome parentB)
        {

            int numberOfCities = parentA.Genomes.Count;
            int minimumChunkToChange = numberOfCities / 3;
            int indexLeft
                = Utils.GlobalRandom.Next(
                    numberOfCities - minimumChunkToChange);
            int indexRight
                = indexLeft + //translatee from indexLeft to make sure minimum island size OK
                    minimumChunkToChange;
            var tempList = new List<Genome>();
            for (int chunkLoop = indexLeft;
                 chunkLoop < indexRight;
                 chunkLoop++)
            {
                tempList.Add(
                    parentA.Genomes[chunkLoop]);
            }
            int replaceIndex
                = (indexLeft +
                    minimumChunkToChange) %
                    parentB.Genomes.Count;
            int otherParentCounter =
                replaceIndex;
            while (tempList.Count < parentB.Genomes.Count)
            {
                if (!tempList.Contains(parentB.Genomes[otherParentCounter]))
                {

                    if (replaceIndex < indexRight)
                    {
                        tempList.Insert(
                            replaceIndex,
                            parentB.Genomes[
                                        otherParentCounter]);
                        replaceIndex
                            = (replaceIndex + 1) %
                                parentB.Genomes.Count;
                    }
                    else
                    {
                        tempList.Add(
                            parentB.Genomes[
                                        otherParentCounter]);
                        replaceIndex
                            = (replaceIndex + 1) %
                                parentB.Genomes.Count;
                    }

                }

                otherParentCounter
                    = (otherParentCounter + 1) %
                    parentB.Genomes.Count;
            }
            return new Chromosome(tempList);
        }


        protected List<Chromosome> Crossover(List<Chromosome> matingPool)
        {
            var newPopulation = new List<Chromosome>();
            // Pairs neighbours 0 and 1, 2 and 3, and so on; each pair gives a single child, so k
            // parents yield k/2 children.
            for(int i = 1; i< matingPool.Count; i+=2)
            {
                Chromosome chromosome = CrossoverFunction(matingPool[i-1], matingPool[i]);
                newPopulation.Add(chromosome);
            }
            return newPopulation;
        }

        /// <summary>
        /// With probability MutationProbability per chromosome, swaps two distinct random positions
        /// and remeasures the route. It needs at least two cities, or the loop choosing indSecond
        /// never ends.
        /// </summary>
        protected void SimpleMutation(List<Chromosome> newPopulation)
        {
            for (int i = 0; i < Chromosomes.Count; i++)
            {
                if (Utils.HasEventHappened(MutationProbability))
                {
                    int indFirst = Utils.GlobalRandom.Next(Chromosomes[i].Genomes.Count);
                    int indSecond = Utils.GlobalRandom.Next(Chromosomes[i].Genomes.Count);
                    while (indFirst == indSecond)
                    {
                        indSecond = Utils.GlobalRandom.Next(Chromosomes[i].Genomes.Count);
                    }

                    var item = Chromosomes[i].Genomes[indSecond];
                    Chromosomes[i].Genomes[indSecond] = Chromosomes[i].Genomes[indFirst];
                    Chromosomes[i].Genomes[indFirst] = item;
                    Chromosomes[i].GetDistance();
                }
            }
        }

        public UIElement DrawBestInPoppulation(Color color, float lineWidth)
        {
            return BestChromosome.Draw(color, lineWidth);
        }

    }
}
