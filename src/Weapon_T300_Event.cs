using UnityEngine;

/// <summary>
/// Sits on the T300 weapon model, which holds the Animator, and hands the attack clip's animation
/// event on to the helper.
/// </summary>
public class Weapon_T300_Event : MonoBehaviour
{
    public Weapon_T300_Helper mHelper;

    private void OnAttackEvent()
    {
        mHelper.AttackEvent();
    }
}
