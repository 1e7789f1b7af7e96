/*
 * Turns a remaining wait time into a hard currency price using three config values.
 */
using System;

public class GameCurrencyCalculator
{
    public static int getHardCurrencyValueForSkipTimer(TimeSpan timeSpanDiff)
    {
        float hardPriceInMins = ConfigDBHelper.General_HardCurrencyPriceSkipTime;
        int minAmount = ConfigDBHelper.General_HardCurrencySkipTimeMinCost;
        int maxAmount = ConfigDBHelper.General_HardCurrencySkipTimeMaxCost;
        float currencyAmount = (float)timeSpanDiff.TotalMinutes / hardPriceInMins;
        // Example: 45 minutes at 15 minutes per unit gives 3. Clamping happens before the cast
        // truncates fractions.
        return (int)UnityEngine.Mathf.Clamp(currencyAmount, minAmount, maxAmount);
    }
}
