using System;

/// <summary>
/// Control schemes; UITutorialEasy finds the child "Input" + name, so the names are fixed.
/// </summary>
[Flags]
public enum eInputType
{
    none = 0,
    Easy = 1,
    Normal = 2,
    Pc = 4
}
