// Stand-in for the FMOD audio engine (FMOD.Studio, FMODUnity): it plays no sound. Each event
// instance keeps its event path and whether it plays; RuntimeManager.PlayingEvents shows them.
using System.Collections.Generic;
using System.Linq;

namespace FMOD.Studio
{
    public enum STOP_MODE { ALLOWFADEOUT, IMMEDIATE }

    /// <summary>
    /// A handle, as in FMOD: the default one stands for no instance, and stopping it does nothing.
    /// </summary>
    public struct EventInstance
    {
        internal class State
        {
            public string Path;
            public bool Playing;
        }

        internal State Handle;

        public void start()
        {
            Handle.Playing = true;
        }

        public void stop(STOP_MODE mode)
        {
            if (Handle != null)
            {
                Handle.Playing = false;
            }
        }

        /// <summary>
        /// Frees the instance: the runtime no longer holds it.
        /// </summary>
        public void release()
        {
            FMODUnity.RuntimeManager.s_instances.Remove(Handle);
        }
    }
}

namespace FMODUnity
{
    using FMOD.Studio;

    public static class RuntimeManager
    {
        internal static readonly List<EventInstance.State> s_instances = new List<EventInstance.State>();

        /// <summary>
        /// The event paths of the instances that play now, in the order they were created.
        /// </summary>
        public static IEnumerable<string> PlayingEvents
        {
            get { return s_instances.Where(i => i.Playing).Select(i => i.Path).ToArray(); }
        }

        public static EventInstance CreateInstance(string path)
        {
            var handle = new EventInstance.State { Path = path };
            s_instances.Add(handle);
            return new EventInstance { Handle = handle };
        }
    }
}
