// Stand-in for ParadoxNotion.Design: the attributes that name, file and describe tasks and nodes for the
// editor, and mark the fields it must fill or bind to a blackboard. They carry their text and nothing more.
using System;

namespace ParadoxNotion.Design
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class NameAttribute : Attribute
    {
        public readonly string name;
        public NameAttribute(string a_name) { name = a_name; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class CategoryAttribute : Attribute
    {
        public readonly string category;
        public CategoryAttribute(string a_category) { category = a_category; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class DescriptionAttribute : Attribute
    {
        public readonly string description;
        public DescriptionAttribute(string a_description) { description = a_description; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class IconAttribute : Attribute
    {
        public readonly string iconName;
        public IconAttribute(string a_iconName) { iconName = a_iconName; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RequiredFieldAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class BlackboardOnlyAttribute : Attribute { }

    // Marks a generic class whose closed forms must be spoofed for ahead-of-time compilation.
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class SpoofAOTAttribute : Attribute { }
}
