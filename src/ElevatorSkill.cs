/*
 * Gives the elevator two skills: a one-charge stiffness skill and a holiness skill with a 1-in-10
 * chance, both reporting success through a callback.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class ElevatorSkill : MonoBehaviour
{
    private int m_StiffnessSkillCount;

    public void SkillSettings()
    {
        // Resets the stiffness charge to one use per game.
        m_StiffnessSkillCount = 1;
    }

    public void StartSkill_Stiffness(Action<bool> onComplete)
    {
        // Each call uses one charge; once the charge is spent, every later call reports false.
        if (m_StiffnessSkillCount > 0)
        {
            m_StiffnessSkillCount--;
            onComplete.Invoke(true);
        }
        else
        {
            onComplete.Invoke(false);
        }
    }

    public void StartSkill_Holiness(Egg egg, Action<bool> onComplete = null)
    {
        // The integer Range excludes 10, so this succeeds for 0 out of 0..9, one time in ten.
        if (Random.Range(0, 10) == 0)
        {
            egg.HolinessSkill();
            if (onComplete != null)
                onComplete.Invoke(true);
        }
        else
        {
            // Without a callback, a failed roll falls through to the egg's normal collision.
            if (onComplete != null)
                onComplete.Invoke(false);
            else
                egg.ObjectCollision();
        }
    }
}
