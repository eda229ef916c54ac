/*
 * Wraps unit commands as objects: each Action subclass stores an actor GameObject and a parameter
 * object when built, and Animate forwards the parameters by SendMessage to a method named
 * MoveThere or AttackTarget on that actor, so any component there can respond.
 */
using System;
using UnityEngine;

namespace ActionClasses
{
    public abstract class Action
    {
        protected GameObject Actor;
        public abstract void Animate();
    }

    //Behaviors

    public class Move: Action
    {
        MoveParams Params;
        public Move(GameObject o, MoveParams mp)
        {
            this.Actor = o;
            this.Params = mp;
        }

        public override void Animate ()
        {
            this.Actor.SendMessage("MoveThere", Params);
        }
    }

    public class Attack: Action
    {
        AttackParams Params;
        public Attack(GameObject o, AttackParams ap)
        {
            this.Actor = o;
            this.Params = ap;
        }

        public override void Animate ()
        {
            this.Actor.SendMessage("AttackTarget", Params);
        }
    }
}
