/*
 * Concrete tweens for float, int, Vector2, Vector3 and Color, each passing its duration to Tween.
 * The value constructor stores a setter callback with start and end values and applies the start
 * value at once. SetValue, overriding Tween's hook, writes start*(1-blend)+end*blend through the
 * setter. The parameterless constructors leave the setter unassigned.
 */
using UnityEngine;

namespace SimpleTween
{
    public class TweenFloat : Tween
    {
		protected Setter<float> setter;
		protected float startVal;
		protected float endVal;

        public TweenFloat ()
        {
        }

        public TweenFloat (Setter<float> set, float start, float end, float duration) : base (duration)
        {
			setter = set;
			startVal = start;
			endVal = end;
			// Applying start here means the target shows the start value before any blend is set.
			setter (start);
        }

        protected override void SetValue (float blend)
        {
			// For example, start 10, end 20 and blend 0.25 give 12.5; a blend outside 0..1
			// extrapolates, since nothing clamps it.
			setter (startVal * (1f - blend) + endVal * blend);
        }
    }


	public class TweenInt : Tween
    {
		protected Setter<int> setter;
		/// <summary>
		/// The values are kept as floats so the mix is computed in floating point before the final
		/// cast.
		/// </summary>
		protected float startVal;
		protected float endVal;

        public TweenInt ()
        {
        }

        public TweenInt (Setter<int> set, int start, int end, float duration) : base (duration)
        {
			setter = set;
			startVal = start;
			endVal = end;
			setter (start);
        }

        protected override void SetValue (float blend)
        {
			// The cast truncates toward zero: 0 to 3 at blend 0.9 gives 2.7, which becomes 2, so 3
			// is reached only at blend 1.
			setter ((int)(startVal * (1f - blend) + endVal * blend));
        }
    }


	public class TweenVector2 : Tween
    {
		protected Setter<Vector2> setter;
		protected Vector2 startVal;
		protected Vector2 endVal;

        public TweenVector2 ()
        {
        }

        public TweenVector2 (Setter<Vector2> set, Vector2 start, Vector2 end, float duration) : base (duration)
        {
			setter = set;
			startVal = start;
			endVal = end;
			setter (start);
        }

        protected override void SetValue (float blend)
        {
			setter (startVal * (1f - blend) + endVal * blend);
        }
    }


	public class TweenVector3 : Tween
    {
		protected Setter<Vector3> setter;
		protected Vector3 startVal;
		protected Vector3 endVal;

        public TweenVector3 ()
        {
        }

		public TweenVector3 (Setter<Vector3> set, Vector3 start, Vector3 end, float duration) : base (duration)
        {
			setter = set;
			startVal = start;
			endVal = end;
			setter (start);
        }

        protected override void SetValue (float blend)
        {
			setter (startVal * (1f - blend) + endVal * blend);
        }
    }


	public class TweenColor : Tween
    {
		protected Setter<Color> setter;
		protected Color startVal;
		protected Color endVal;

        public TweenColor ()
        {
        }

		public TweenColor (Setter<Color> set, Color start, Color end, float duration) : base (duration)
        {
			setter = set;
			startVal = start;
			endVal = end;
			setter (start);
        }

        protected override void SetValue (float blend)
        {
			// All four channels, alpha included, are mixed componentwise.
			setter (startVal * (1f - blend) + endVal * blend);
        }
    }
}
