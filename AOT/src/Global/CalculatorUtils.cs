using UnityEngine;

public static class CalculatorUtils
{
    // Defence takes its value off the damage, and every hit still takes at least 1.
    public static float CalculeDamageFinal(float damage, float defense)
    {
        return Mathf.Max(1f, damage - defense);
    }
}
