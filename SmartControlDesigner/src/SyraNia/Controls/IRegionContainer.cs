/*
 * Contract for a control hosting regions: region list, verb-to-type menu map, add/remove
 * notifications.
 */
using System;
using System.Collections.Generic;

namespace SyraNia.Controls
{
    public interface IRegionContainer
    {
        List<IRegion> Regions { get; set; }
        Dictionary<string, Type> VerbNames { get; }
        void RegionAdded(IRegion region);
        void RegionRemoved(IRegion region);
    }
}
