/*
 * Runs the genetic algorithm to the end with a fixed random seed, calling GetNewGeneration for as
 * long as CheckLastPopulation returns true. One test checks that both crossover types find the
 * shortest route. The other counts how many passes the loop makes before it stops.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace WpfGA
{
    public class PopulationTests
    {
        [Theory]
        [InlineData("Order crossover")]
        [InlineData("Greedy subtour crossover")]
        public void RunFindsTheStraightRouteThroughCitiesOnALine(string crossoverType)
        {
            // Seeding the shared generator makes each run repeatable, so the asserted result is
            // the same every time.
            Utils.GlobalRandom = new Random(1);
            int[] xs = { 300, 40, 520, 160, 90, 410, 230 };
            var cities = new List<Genome>();
            foreach (int x in xs)
            {
                // Every city lies on y = 100 and is named by its index, so the best open route
                // visits the cities in x order.
                cities.Add(new Genome(x, 100, cities.Count.ToString()));
            }

            var pop = new Population(100, cities, 50, 0.05, crossoverType);
            while (pop.CheckLastPopulation())
            {
                pop.GetNewGeneration();
            }

            // The straight run from x 40 to x 520 gives 480.
            Assert.Equal(xs.Max() - xs.Min(), pop.BestChromosome.DistanceValue, 6);
            var inXOrder = cities.OrderBy(c => c.CityCoords.X).Select(c => c.Name).ToList();
            string forward = string.Join(" → ", inXOrder);
            inXOrder.Reverse();
            string backward = string.Join(" → ", inXOrder);
            // An open route can be walked in either direction, so both orders are accepted.
            Assert.Contains(pop.BestChromosome.Path, new[] { forward, backward });
        }

        [Fact]
        public void RunStopsAfterIterationsWithoutImprovement()
        {
            Utils.GlobalRandom = new Random(2);
            // With only two cities every route has the same length, so no generation can improve
            // on the first.
            var cities = new List<Genome> { new Genome(10, 10, "0"), new Genome(50, 40, "1") };
            var pop = new Population(10, cities, 3, 0.05, "Order crossover");

            int passes = 0;
            while (pop.CheckLastPopulation())
            {
                passes++;
                pop.GetNewGeneration();
            }

            // With 3 passed as the third constructor argument, the loop runs 4 times.
            Assert.Equal(4, passes);
        }
    }
}
