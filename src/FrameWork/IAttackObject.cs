/*
 * IAttackObject is fired with a direction and speed and reports hits through OnAttack. IHitObject
 * is told of a hit through OnHit with the attacker and the RaycastHit. OnAttack receives an empty
 * array, not null, when it is called with no hit objects.
 */
namespace FrameWork
{
    using UnityEngine;

    public interface IAttackObject
    {
        GameObject gameObject { get; }

        bool isTarget { get; }

        Vector3 velocity { get; }

        //受击
        void OnAttack(RaycastHit hitInfo, params IHitObject[] hitObjects);

        void Fire(Vector3 dir, float speed, float g);
    }

    public interface IHitObject
    {
        HitMaterial hitMaterial { get; }

        GameObject gameObject { get; }

        Collider hitCollider { get; }

        void OnHit(IAttackObject attackObject, RaycastHit hitInfo);

        void OnTriggerEnter(Collider collider);
    }
}
