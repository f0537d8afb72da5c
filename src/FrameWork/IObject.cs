/*
 * Two capability contracts: IAttacker, with a settable damage and weapon head, attack, load and
 * throw calls, and IBiology, with a dead flag and ChangeHp.
 */
namespace FrameWork
{
    using UnityEngine;

    public interface IAttacker
    {
        float damage { get; set; }

        Transform weaponHead { get; set; }

        void Attack();

        void LoadWeapon();

        void ThrowWeapon(Vector3 vec);
    }

    public interface IBiology
    {
        float hp { get; set; }

        bool isDead { get; set; }

        void ChangeHp(float value);
    }
}
