using System;

namespace time.track.Attributes
{
    /// <summary>
    /// Names the database table that a DTO is read from and written to.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class TableNameAttribute : Attribute
    {
        public string Name { get; }

        public TableNameAttribute(string name)
        {
            Name = name;
        }
    }
}
