namespace Linear.common.mh.LabInterfaces {
    /// <summary>
    /// SMBus master of the lab interfaces, version 2.0. ConvertInterface's adapter declares it;
    /// nothing calls a member through it.
    /// </summary>
    public interface ISMBusMaster2p0 {
    }
}
