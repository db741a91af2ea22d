/*
 * Reads public members of any object by reflection: either one property found by case-insensitive
 * name, or all properties and fields as a name-to-value dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace QUATEZO.Forms
{
    class Helpers
    {
        public static object GetPropertyValue(object info, string field)
        {
            if (info == null) return null;
            var type = info.GetType();
            var infos = type.GetProperties().Where(pi => pi.Name.ToLower() == field.ToLower());
            // With no matching property First throws; if several properties differ only by case,
            // the first one found wins.
            return infos.First().GetValue(info, null);
        }

        public static Dictionary<string, object> ToDictionary(object myObj)
        {
            var res = myObj.GetType().GetProperties().Select(pi => new
            {
                Name = pi.Name,
                Value = pi.GetValue(myObj, null)
            }).Union(myObj.GetType().GetFields().Select(fi => new
            {
                Name = fi.Name,
                Value = fi.GetValue(myObj)
            })).ToDictionary(ks => ks.Name, vs => vs.Value);

            return res;
        }
    }
}
