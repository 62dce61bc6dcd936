namespace Client.Act
{
    /// <summary>
    /// One scripted piece of work run by ActWorkManager: Start when added, Update every frame,
    /// End once the work has set IsFinished.
    /// </summary>
    public abstract class ActWork
    {
        public bool IsFinished { get; protected set; }

        public virtual void Start()
        {
        }

        public abstract void Update();

        public virtual void End()
        {
        }
    }
}
