/*
 * Holds a power-rails config and system connections; the constructor sets neither.
 */
namespace PRINOMEX
{
    public class Obderen3880SystemConfig
    {
        Obderen3880PowerRailsConfig _powerRailsConfig;
        SystemConnections _connections;
        
        public Obderen3880SystemConfig()
        {
        }
    }
}
