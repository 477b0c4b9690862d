/*
 * Declares two marker attributes: JsonIgnoreMember names members of a class or struct to skip, and
 * JsonInclude flags a single field or property.
 */
using System;
using System.Collections.Generic;

namespace LitJson
{

    /// <summary>
    /// ignore member
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = true)]
    public class JsonIgnoreMember:Attribute
    {
        /// <summary>
        /// The params form forwards to the collection constructor, so both share one code path.
        /// </summary>
        public JsonIgnoreMember(params string[] members)
            : this((ICollection<string>)members)
        { }
        public JsonIgnoreMember(ICollection<string> members)
        {
            // The HashSet drops duplicate names.
            Members = new HashSet<string>(members);
        }
        public HashSet<string> Members
        {
            get;
            private set;
        }
    }

    /// <summary>
    /// included member
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class JsonInclude : Attribute
    {
        public JsonInclude()
        {
            
        }
    }
}
