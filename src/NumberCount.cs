using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts a Text from one value to another over a time, with thousands separators and a unit.
/// </summary>
public class NumberCount
{
    /// <summary>
    /// unitPosition "R" puts the unit after the number ("120M"), "L" before it ("+ 120"). Both
    /// callbacks run once the target is shown.
    /// </summary>
    public IEnumerator CoIncreaseNumberCount(float current, float target, float limitTime, Text uiText, string unit, string unitPosition, Action onComplete = null, Action<bool> onRollingComplete = null)
    {
        float elapsedTime = 0f;

        while (elapsedTime < limitTime)
        {
            uiText.text = GetCountText(current + (target - current) * (elapsedTime / limitTime), unit, unitPosition);
            yield return null;
            elapsedTime += Time.deltaTime;
        }

        uiText.text = GetCountText(target, unit, unitPosition);

        if (onComplete != null)
        {
            onComplete();
        }
        if (onRollingComplete != null)
        {
            onRollingComplete(true);
        }
    }

    string GetCountText(float value, string unit, string unitPosition)
    {
        string number = Utility.GetThousandCommaText((int)value);

        // The left unit is followed by a space, as in the result screen's "+ 0".
        if (unitPosition == "L")
        {
            return unit + " " + number;
        }
        return number + unit;
    }
}
