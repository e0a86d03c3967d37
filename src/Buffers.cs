using System.Collections.Generic;

public static class Buffers
{
    /// <summary>
    /// Command holding a growable list of raw bytes.
    /// </summary>
    public sealed class ByteBuffer : CommandBase
    {
        public List<byte> Bytes = new List<byte>();

        /// <summary>
        /// The bytes are data only; executing the command changes nothing on the actor.
        /// </summary>
        public override void Execute(ActorBase actor)
        {
        }
    }
}
