/*
 * Flying icon that tweens in world space to a top-bar target and deactivates on arrival,
 * triggering the matching top-bar effect as it gets close.
 */
using UnityEngine;

public class ObjectShot : MapObjects
{
    protected override void Awake()
    {
        base.Awake();
    }

    public void StartCoinShotEffect(Vector2 targetPos)
    {
        // The update closure captures this flag so the top bar's coin effect plays only once, on
        // the first update within 20 units of the target.
        bool playEffect = false;
        GetItem(gameObject, targetPos, () =>
        {
            Utility.Activate(gameObject, false);

        }, () =>
        {
            float dis = Vector2.Distance(targetPos, m_Tr.position);
            if (dis < 20f && playEffect == false)
            {
                playEffect = true;
                m_InGameUIManager.GetTopBarPanel().PlayCoinEffect();
            }
        });
    }

    public void StartEggShotEffect(Vector2 targetPos)
    {
        // The same once-only guard applies to the egg effect.
        bool playEffect = false;
        GetItem(gameObject, targetPos, () =>
        {
            Utility.Activate(gameObject, false);

        }, () =>
        {
            float dis = Vector2.Distance(targetPos, m_Tr.position);
            if (dis < 20f && playEffect == false)
            {
                playEffect = true;
                m_InGameUIManager.GetTopBarPanel().PlayEggEffect();
            }
        });
    }
}
