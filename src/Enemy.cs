/*
 * Base for anything a player stomp can hit; ReciveHit does nothing unless a subclass overrides it.
 */
using UnityEngine;

public abstract class Enemy : MonoBehaviour
{
    public virtual void ReciveHit()
    {

    }

}
