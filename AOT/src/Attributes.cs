/*
 * Declares four empty attribute types, derived from PropertyAttribute, for marking serialized
 * fields.
 */
using UnityEngine;

public class EnemyAttribAttribute : PropertyAttribute
{
    
}

public class EnumFlagsAttribute : PropertyAttribute
{
    
}

public class ItemAttribAttibute : PropertyAttribute
{
    
}

public class SkillAttribAttribute : PropertyAttribute
{
    
}
