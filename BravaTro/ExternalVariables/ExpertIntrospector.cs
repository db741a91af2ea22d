/*
 * Wraps an object's public instance fields and properties in by-name accessors built with
 * reflection, so callers can read or write them by string name. The constructor takes the member
 * list once into a dictionary, while values are read from and written to the wrapped object live
 * on each access. Members carrying ExternVariableAttribute are flagged at construction and exposed
 * through ExternalVariables as name/value pairs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace BravaTro.ExternalVariables
{
    public class ExpertIntrospector
    {
        readonly IDictionary<string, IExpertProperty> _properties;

        public ExpertIntrospector(object expert)
        {
            if (expert == null) 
                throw new ArgumentNullException("expert");

            // ToDictionary throws ArgumentException if two returned members share a name, and
            // later lookups by name are case-sensitive.
            _properties = GetProperties(expert).ToDictionary(p => p.Name, p => p);
        }

        /// <summary>
        /// Compares attribute types by full name rather than by type identity, so an
        /// ExternVariableAttribute type loaded from another copy of the assembly still counts.
        /// </summary>
        static private bool HasMemberExternVarAttr(MemberInfo m)
        {
            var attrs = m.GetCustomAttributes(inherit: true);
            return attrs.Any(attr => attr.GetType().FullName == typeof(ExternVariableAttribute).FullName);
        }

        static private IEnumerable<IExpertProperty> GetProperties(object expert)
        {
            // GetMembers can return other member kinds such as methods; only fields and properties
            // are kept.
            var memberTypes = new[] {MemberTypes.Field, MemberTypes.Property};
            return
                from m in expert.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance | BindingFlags.GetField | BindingFlags.GetProperty)
                where memberTypes.Contains(m.MemberType)
                select m.MemberType == MemberTypes.Field
                    ? (IExpertProperty)new FieldBasedExpertProperty(expert, (FieldInfo)m)
                    : new PropertyBasedExpertProperty(expert, (PropertyInfo)m);
        }

        /// <summary>
        /// Lazy: each enumeration reads the current values from the object and creates new
        /// ExternalVariable instances, so later changes show up on the next pass.
        /// </summary>
        public IEnumerable<ExternalVariable> ExternalVariables
        {
            get
            {
                return _properties.Values
                    .Where(p => p.IsExtern)
                    .Select(p => new ExternalVariable { Name = p.Name, Value = p.Value });
            }
        }

        /// <summary>
        /// Unknown names are ignored silently; a known name given a value of an incompatible type
        /// makes the reflection setter throw.
        /// </summary>
        public void SetProperty(string name, object value)
        {
            if (_properties.ContainsKey(name))
                _properties[name].Value = value;
        }

        /// <summary>
        /// Returns null both for unknown names and for members whose value is null.
        /// </summary>
        public object GetProperty(string name)
        {
            return !_properties.ContainsKey(name) ? null : _properties[name].Value;
        }

        private interface IExpertProperty
        {
            string Name { get; }
            object Value { get; set; }
            bool IsExtern { get; }
        }

        private class FieldBasedExpertProperty : IExpertProperty
        {
            private readonly object _obj;
            private readonly FieldInfo _field;

            public bool IsExtern { get; private set; }

            public FieldBasedExpertProperty(object obj, FieldInfo field)
            {
                _obj = obj;
                _field = field;
                IsExtern = HasMemberExternVarAttr(field);
            }

            public object Value { get { return _field.GetValue(_obj); } set { _field.SetValue(_obj, value); } }
            public string Name { get { return _field.Name; } }
        }

        private class PropertyBasedExpertProperty : IExpertProperty
        {
            private readonly object _obj;
            private readonly PropertyInfo _property;

            public bool IsExtern { get; private set; }

            public PropertyBasedExpertProperty(object obj, PropertyInfo property)
            {
                _obj = obj;
                _property = property;
                IsExtern = HasMemberExternVarAttr(property);
            }

            public object Value { get { return _property.GetValue(_obj, null); } set { _property.SetValue(_obj, value, null); } }
            public string Name { get { return _property.Name; } }
        }
    }

    public class ExternalVariable
    {
        public string Name { get; set;  }
        public object Value { get; set; }
    }
}
