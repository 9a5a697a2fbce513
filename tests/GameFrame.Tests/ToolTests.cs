/*
 * Checks the static Tool helpers against fixed inputs: path and line tweening, bounded tweens and
 * percentages, random draws that skip given values, frame-rate and time conversions, loading
 * classes from an assembly file, and COLOR addition. Each test calls the helpers directly, with no
 * game running.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Xunit;

namespace GameFrame.Tests
{
    // The Tool helpers, class loading and colours.
    public class ToolTests
    {
        [Fact]
        public void Path_and_line_tween_along_their_segments_and_ease_toward_the_slow_end()
        {
            GuidedPoint[] points = { new GuidedPoint(0, 1, 0, 0), new GuidedPoint(10, 2, 0, 0), new GuidedPoint(40, 3, 0, 0) };
            Assert.Equal(15, Tool.Path(0.5f, points), 3);
            Assert.Equal(5, Tool.Path(0.2f, points), 3);

            GuidedPoint slow = new GuidedPoint(0, 1, 0, 0), fast = new GuidedPoint(100, 1, 2, 0);
            // The eased value sits just under the midpoint 50, nearer the slow point. Swapping the
            // points and their positions gives the mirror value, 100 - 47.5008.
            Assert.Equal(47.5008f, Tool.line(0.5f, slow, fast), 3);
            fast.Pos = 0; slow.Pos = 100;
            Assert.Equal(52.4992f, Tool.line(0.5f, fast, slow), 3);
        }

        [Fact]
        public void Tween_and_percent_helpers_hold_their_bounds()
        {
            // The third argument is the current step out of the fourth: step 5 of 10 from 0 to 10
            // is 5. A step past the count clamps to the end value 10, and zero steps returns the
            // end value.
            Assert.Equal(5, Tool.TweenValues(0, 10, 5, 10));
            Assert.Equal(8, Tool.TweenValues(10, 0, 2, 10));
            Assert.Equal(10, Tool.TweenValues(0, 10, 20, 10));
            Assert.Equal(7, Tool.TweenValues(3, 7, 1, 0));

            // A zero total counts as complete, and ratios outside 0..1 clamp to those bounds.
            Assert.Equal(1, Tool.GetPercent(0, 0));
            Assert.Equal(0.25f, Tool.GetPercent(1, 4));
            Assert.Equal(1, Tool.GetPercent(3, 2));
            Assert.Equal(0, Tool.GetPercent(-1, 2));
            // Half of 5 is 2.5, which gives 2, and -2.5 gives -2, so these halves go toward zero.
            Assert.Equal(2, Tool.OfPercent_Int(0.5f, 5));
            Assert.Equal(-2, Tool.OfPercent_Int(-0.5f, 5));
        }

        [Fact]
        public void Random_numbers_stay_in_bounds_and_avoid_the_previous_ones()
        {
            // With 300 draws from 1..3, every value is expected to appear, both bounds included.
            List<int> draws = Enumerable.Range(0, 300).Select(i => Tool.Get_RandomNum(1, 3)).ToList();
            Assert.Equal(new[] { 1, 2, 3 }, draws.Distinct().OrderBy(n => n));
            // The last argument gives the values to skip, so skipping 1 and 2 leaves 3 as the only
            // result.
            Assert.DoesNotContain(2, Enumerable.Range(0, 100).Select(i => Tool.Get_NonRepeatedNum(1, 3, 2)));
            Assert.All(Enumerable.Range(0, 100).Select(i => Tool.Get_NonRepeatedNum(1, 3, new[] { 1, 2 })), n => Assert.Equal(3, n));
        }

        [Fact]
        public void Frame_rate_and_time_conversions()
        {
            // 20 ms of elapsed time is 1000 / 20 = 50 frames per second.
            Assert.Equal(50, Tool.GetFPS(new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(20))), 3);
            Assert.Equal(1500, Tool.Milliseconds_from_Seconds(1.5f));
            Assert.Equal(2500, Tool.GetMilliseconds(TimeSpan.FromSeconds(2.5)));
            Assert.Equal(3, Tool.GetSeconds(TimeSpan.FromSeconds(3)));
        }

        [Fact]
        public void Classes_load_from_an_assembly_file_and_are_found_by_name()
        {
            // Loads the assembly that holds Tool from its own file, so Timer must be among its
            // classes. Load_Class is expected to give the first of them, and a name that matches
            // nothing gives null.
            string file = typeof(Tool).Assembly.Location;
            Type[] classes = Tool.Load_Classes(file);
            Assert.Contains(typeof(Timer), classes);
            Assert.Equal(classes[0], Tool.Load_Class(file));
            Assert.Equal(typeof(Timer), Tool.Find_Loaded_Class(classes, "Timer"));
            Assert.Null(Tool.Find_Loaded_Class(classes, "NoSuchClass"));
        }

        [Fact]
        public void Colour_sums_are_clamped_to_0_and_1()
        {
            // Each channel is summed and then clamped: 1.3 becomes 1, 0.5 stays, and -0.4 becomes
            // 0.
            COLOR sum = new COLOR(0.7f, 0.2f, -0.5f) + new COLOR(0.6f, 0.3f, 0.1f);
            Assert.Equal(new[] { 1f, 0.5f, 0f }, new[] { sum.r, sum.g, sum.b });
        }
    }
}
