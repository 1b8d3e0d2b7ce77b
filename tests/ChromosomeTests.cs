/*
 * Checks a three-city open route's length, its arrow-joined path, its fitness and sampling values,
 * and that sorting a list of routes puts them in order of length.
 */
using System.Collections.Generic;
using Xunit;

namespace WpfGA
{
    public class ChromosomeTests
    {
        [Fact]
        public void OpenRouteLengthPathSamplingAndOrder()
        {
            var a = new Genome(0, 0, "a");
            var b = new Genome(3, 4, "b");
            var c = new Genome(3, 10, "c");
            var route = new Chromosome(new List<Genome> { a, b, c });

            // The route is open: a to b is 5 and b to c is 6, giving 11 with no leg back to a.
            Assert.Equal(11, route.GetDistance(), 6);
            Assert.Equal("a → b → c", route.Path);

            route.UpdateFitness(31);
            route.UpdateParams(100, 10);
            // 20 is 31 minus the route's length of 11.
            Assert.Equal(20, route.Fitness, 6);
            Assert.Equal(3, route.DeterministicSamplingProbability);

            var shorter = new Chromosome(new List<Genome> { b, c });
            var longer = new Chromosome(new List<Genome> { a, c, b });
            var chromosomes = new List<Chromosome> { longer, route, shorter };
            // The lengths are 6 for shorter, 11 for route and about 16.44 for longer (a to c is
            // the square root of 109), so the sort is ascending by length.
            chromosomes.Sort();
            Assert.Equal(new[] { shorter, route, longer }, chromosomes);
        }
    }
}
