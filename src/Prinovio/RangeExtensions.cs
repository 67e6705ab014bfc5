/*
 * Extends the social-platform Range, a run of count entries starting at from, with its last index
 * and a membership test.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Range = UnityEngine.SocialPlatforms.Range;
using System;

namespace Prinovio
{
    internal static class RangeExtensions
    {
        public static int Last(this Range range)
        {
            if (range.count == 0)
            {
                throw new InvalidOperationException("Empty range has no to()");
            }
            // From 5 with count 3 gives 7.
            return range.from + range.count - 1;
        }

        public static bool Contains(this Range range, int num)
        {
            return (num >= range.from && num < range.from + range.count);
        }
    }
}
