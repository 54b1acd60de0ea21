using System;
using System.Collections.Generic;
using System.Reflection;

namespace Extensions.Entity
{
    /// <summary>
    /// Represents common operations on <see cref="object"/> instances. Provides extended properties or
    /// methods to add or modify current or existing properties within a class without modifying the source code.
    /// </summary>
    public static class ObjectExtensions
    {
        /// <summary>
        /// Returns an instance of <see cref="Dictionary{T1,T2}"/> that defines the properties listed.
        /// </summary>
        /// <param name="obj">Defines any <see cref="object"/> type.</param>
        /// <returns>An instance of <see cref="Dictionary{T1,T2}"/>.</returns>
        public static Dictionary<String, Object> ToPropertyDictionary(this Object obj)
        {
            var properties = new Dictionary<String, Object>();
            // A null obj throws here.
            var newObjectType = obj.GetType();
            var propertyInfos = newObjectType.GetProperties();
            foreach (var propertyInfo in propertyInfos)
            {
                // Indexers need arguments that GetValue cannot supply, and write-only properties
                // have no getter, so both are skipped.
                if ((propertyInfo.CanRead) && (propertyInfo.GetIndexParameters().Length == 0))
                {
                    // Assigning by indexer lets a repeated property name overwrite the earlier
                    // value instead of throwing as Add would.
                    properties[propertyInfo.Name] = propertyInfo.GetValue(obj, null);
                }
            }
            return properties;
        }
    }
}
