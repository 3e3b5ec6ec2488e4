/*
 * One method returns a dictionary of property names to values.
 */
using System.Collections.Generic;

namespace ThinkingAnalytics
{
    public interface IDynamicSuperProperties
    {
        Dictionary<string, object> GetDynamicSuperProperties();
    }
}
