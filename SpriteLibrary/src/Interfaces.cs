/*
 * Declares only member contracts with no behavior: a sprite's drawable state, an effect that can
 * be started by a step count or a TimeSpan and then updated and aborted, and an animation started
 * the same two ways.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
#endregion


namespace SpriteLibrary
{
    public interface ISprite
    {
        Vector2 Center {get;}
        Vector2 AbsolutePosition { get; set; }
        float Rotation { get; set; }
        Color Color { get; set; }
        float Scale { get; set; }
        Vector2 Size { get; set; }
        Texture2D Texture { get; }
    }


    public interface IEffect
    {
        void StartEffect(float effectSteps);
        void StartEffect(TimeSpan effectTime);
        bool EffectRuns {get;}
        Sprite Sprite {get;}
        void UpdateEffect(GameTime gameTime);
        void AbortEffect();
    }


    /// <summary>
    /// Declared without an access modifier, so this interface is internal to its assembly, unlike
    /// the two public ones above.
    /// </summary>
    interface IAnimation
    {
        void StartAnimation(float animationSteps);
        void StartAnimation(TimeSpan animationTime);
        void StopAnimation();
    }
}
