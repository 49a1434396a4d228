namespace SimpleTween
{
    public delegate void Setter<T>(T value);

    /// <summary>
    /// Base of the tweens: each step advances the elapsed time and hands the blend (elapsed time
    /// over duration, 0 to 1) to SetValue. The last step lands exactly on blend 1.
    /// </summary>
    public abstract class Tween
    {
        protected float duration;
        protected float elapsed;

        public Tween(float duration = 0f)
        {
            this.duration = duration;
        }

        /// <summary>
        /// Returns true once the tween has reached its end value.
        /// </summary>
        public bool Step(float deltaTime)
        {
            elapsed += deltaTime;
            bool finished = elapsed >= duration;
            SetValue(finished ? 1f : elapsed / duration);
            return finished;
        }

        protected abstract void SetValue(float blend);
    }
}
