// Stand-in for the Unity engine: ParticleSystem play state and its modules' values (the module
// structs write through to the system, as in Unity), and ParticleSystemRenderer. No particles.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        enum State
        {
            Stopped,
            Playing,
            Paused
        }

        State state;
        float startedAt;
        float pausedElapsed;
        float duration = 5f;
        bool loop = true;
        bool playOnAwake = true;
        MinMaxCurve startLifetime = 5f;
        MinMaxCurve startSpeed = 5f;
        MinMaxCurve rateOverTime = 10f;
        bool velocityEnabled;
        MinMaxCurve velocityX, velocityY;
        bool sheetEnabled;
        int tilesX = 1, tilesY = 1;

        internal override void ResetState(GameObject owner)
        {
            base.ResetState(owner);
            state = State.Stopped;
        }

        void Awake()
        {
            if (playOnAwake)
                Play();
        }

        public MainModule main
        {
            get { return new MainModule(this); }
        }

        public EmissionModule emission
        {
            get { return new EmissionModule(this); }
        }

        public VelocityOverLifetimeModule velocityOverLifetime
        {
            get { return new VelocityOverLifetimeModule(this); }
        }

        public TextureSheetAnimationModule textureSheetAnimation
        {
            get { return new TextureSheetAnimationModule(this); }
        }

        // A system that does not loop stops by itself once its duration and the particles'
        // longest lifetime have passed.
        State Current
        {
            get
            {
                if (state == State.Playing && !loop && Time.time - startedAt >= duration + startLifetime.constantMax)
                    state = State.Stopped;
                return state;
            }
        }

        public bool isPlaying
        {
            get { return Current == State.Playing; }
        }

        public bool isPaused
        {
            get { return Current == State.Paused; }
        }

        public bool isStopped
        {
            get { return Current == State.Stopped; }
        }

        /// <summary>
        /// Only this system changes state; Unity's Play, Pause and Stop also act on child particle
        /// systems by default.
        /// </summary>
        public void Play()
        {
            State now = Current;
            if (now == State.Playing)
                return;
            startedAt = now == State.Paused ? Time.time - pausedElapsed : Time.time;
            state = State.Playing;
        }

        public void Pause()
        {
            if (Current != State.Playing)
                return;
            pausedElapsed = Time.time - startedAt;
            state = State.Paused;
        }

        public void Stop()
        {
            state = State.Stopped;
        }

        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public float duration
            {
                get { return system.duration; }
                set { system.duration = value; }
            }

            public bool loop
            {
                get { return system.loop; }
                set { system.loop = value; }
            }

            public bool playOnAwake
            {
                get { return system.playOnAwake; }
                set { system.playOnAwake = value; }
            }

            public MinMaxCurve startLifetime
            {
                get { return system.startLifetime; }
                set { system.startLifetime = value; }
            }

            public MinMaxCurve startSpeed
            {
                get { return system.startSpeed; }
                set { system.startSpeed = value; }
            }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system)
            {
                this.system = system;
            }

            public MinMaxCurve rateOverTime
            {
                get { return system.rateOverTime; }
                set { system.rateOverTime = value; }
            }
        }

        public struct VelocityOverLifetimeModule
        {
            readonly ParticleSystem system;

            internal VelocityOverLifetimeModule(ParticleSystem system)
            {
                this.system = system;
            }

            public bool enabled
            {
                get { return system.velocityEnabled; }
                set { system.velocityEnabled = value; }
            }

            public MinMaxCurve x
            {
                get { return system.velocityX; }
                set { system.velocityX = value; }
            }

            public MinMaxCurve y
            {
                get { return system.velocityY; }
                set { system.velocityY = value; }
            }
        }

        public struct TextureSheetAnimationModule
        {
            readonly ParticleSystem system;

            internal TextureSheetAnimationModule(ParticleSystem system)
            {
                this.system = system;
            }

            public bool enabled
            {
                get { return system.sheetEnabled; }
                set { system.sheetEnabled = value; }
            }

            public int numTilesX
            {
                get { return system.tilesX; }
                set { system.tilesX = value; }
            }

            public int numTilesY
            {
                get { return system.tilesY; }
                set { system.tilesY = value; }
            }
        }

        public struct MinMaxCurve
        {
            public float constantMin;
            public float constantMax;

            public MinMaxCurve(float constant)
            {
                constantMin = 0f;
                constantMax = constant;
            }

            public MinMaxCurve(float min, float max)
            {
                constantMin = min;
                constantMax = max;
            }

            public float constant
            {
                get { return constantMax; }
                set { constantMax = value; }
            }

            public static implicit operator MinMaxCurve(float constant)
            {
                return new MinMaxCurve(constant);
            }
        }
    }

    public class ParticleSystemRenderer : Renderer
    {
        internal override string DefaultShader
        {
            get { return "Particles/Standard Unlit"; }
        }

        internal override string DefaultMaterial
        {
            get { return "Default-ParticleSystem"; }
        }
    }
}
