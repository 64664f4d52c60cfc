namespace ServiceTool.Domain
{
    /// <summary>
    /// The download capabilities a node asks a panel for, with the ids of
    /// <see cref="Capability.CapabilityId"/>, and the levels a capability is applied at.
    /// </summary>
    public static class CapabilityItems
    {
        public enum CapabilityItem : byte
        {
            DEVICES = (byte)Capability.CapabilityId.DEVICES,
            LOG = (byte)Capability.CapabilityId.LOGS,
            HISTORY = (byte)Capability.CapabilityId.HISTORIES,
            DRIFT = (byte)Capability.CapabilityId.DRIFT,
            SIMULATION = (byte)Capability.CapabilityId.SIMULATION,
            WIRELESS = (byte)Capability.CapabilityId.WIRELESS,
        }

        public enum Level : int
        {
            NONE = 0,
            BASIC = 1,
            ENHANCED = 2,
        }
    }
}
