/*
 * Classifies loops, protocols and addresses by fixed numeric codes and builds localized loop
 * display names. GetLoopName reads strings from the Domain resource set. It picks a special name
 * for the reserved loop numbers and "loop N" text for all others. The predicates compare a raw
 * byte with a private enum value or address constant, and Point.IsHiddenInput combines them to
 * decide which inputs stay hidden.
 */
using System.Resources;

namespace Advanced.Domain
{
	public class Node
	{
        public static string GetLoopName( byte productCode, int loopNumber )
        {
            string LoopName = "";
            // A new ResourceManager is built on each call, using the same embedded resource base
            // name as the generated Domain resource class.
            ResourceManager rm = new ResourceManager( "Advanced.Domain.Resources.Domain", typeof( Node ).Assembly );

            switch ( loopNumber )
            {
                case (int) Node.Loop.OnBoard: LoopName = rm.GetString( "Str_Loop_Panel" ); break;                                           
                case (int) Node.Loop.UserInterface: LoopName = rm.GetString( "Str_Loop_UserInterface" ); break;
                case (int) Node.Loop.Expansion: LoopName = rm.GetString( "Str_Loop_Expansion" ); break;
                case (int) Node.Loop.Peripheral:
                    // productCode is compared with the enum's ordinal position.
                    // MXP020_NETWORK_MIMIC is member 4, so code 4 gets the IO interface name and
                    // every other code gets the peripheral bus name.
                    if ( productCode == (int) PanelProductCode.MXP020_NETWORK_MIMIC )
                    {
                        LoopName = rm.GetString( "Str_Loop_IOInterface" );
                    }
                    else
                    {
                        LoopName = rm.GetString( "Str_Loop_PeripheralBus" );
                    }
                    break;
                // Any other loop number, for example 2, yields the Str_Loop text followed by a
                // space and "2".
                default: LoopName = rm.GetString( "Str_Loop" ) + " " + loopNumber.ToString(); break;
            }

            return LoopName;
        }

        public static bool IsProtocolApollo( byte protocol )
        {
            return protocol == (byte) Node.Protocol.Apollo;
        }

        public static bool IsOnboardLoop( byte loop )
        {
            return loop == (byte) Node.Loop.OnBoard;
        }

        public static bool IsExpansionLoop( byte loop )
        {
            return loop == (byte) Node.Loop.Expansion;
        }

        public static bool IsPeripheralLoop( byte loop )
        {
            return loop == (byte) Node.Loop.Peripheral;
        }

        public static bool IsPanelControlKeysAddress( byte address )
        {
            return address == Node.PanelControlKeysAddress;
        }

        public static bool IsEvacuateKeyAddress( byte address )
        {
            return address == Node.PanelControlKeysEvacuateAddress;
        }

        public static bool IsMainsMonitorAddress( byte address )
        {
            return address == Node.MainsMonitorAddress;
        }

        public static bool IsRedundantControllerAddress( byte address )
        {
            return address == Node.RedundantControllerAddress;
        }

        /// <summary>
        /// Members take implicit values from 0 upward in declaration order. Inserting or reordering
        /// entries changes which product code GetLoopName treats as the network mimic.
        /// </summary>
        private enum PanelProductCode 
        {
            MX4100_1_LOOP_PANEL,
            MX4400_4_LOOP_PANEL,
            MX4200_2_LOOP_PANEL,
            MX4010_MX4020_TERMINAL,
            MXP020_NETWORK_MIMIC,
            MXP010_NETWORK_BMS,
            LX9000_4_LOOP_PANEL,
            AX_4_LOOP_PANEL,
            AX_REMOTE_TERMINAL,
            HE4200_2_LOOP_PANEL,
            HE4400_4_LOOP_PANEL,
            HE_REMOTE_TERMINAL,
            MXP054_IP_GATEWAY,
            MX4400N_4_LOOP_PANEL,
            MX4200N_2_LOOP_PANEL,
            HE4100_1_LOOP_PANEL,
            MX4400V_4_LOOP_PANEL,
            MX4200V_2_LOOP_PANEL,
            MX5100_1_LOOP_PANEL,
            MX5200_2_LOOP_PANEL,
            MX5400_4_LOOP_PANEL,
            MX5010_TERMINAL,
            MX5020_TERMINAL,
            MX5030_TERMINAL,
            MX5010_PENTA_TERMINAL,
            MX5020_PENTA_TERMINAL,
            MX5030_PENTA_TERMINAL,
            MX5000_IP_GATEWAY,
            MXP510_NETWORK_BMS,
            MX5100A_1_LOOP_PANEL,
            MX5200A_2_LOOP_PANEL,
            MX5400A_4_LOOP_PANEL,
            MX5100N_1_LOOP_PANEL,
            MX5200N_2_LOOP_PANEL,
            MX5400N_4_LOOP_PANEL,
            AX_IP_GATEWAY,
            AX_NETWORK_BMS,
            MX4100S_1_LOOP_PANEL,
        };

		/// <summary>
		/// Apollo is 0, so IsProtocolApollo is true only for a protocol byte of 0.
		/// </summary>
		private enum Protocol
		{
			Apollo,
			ESP,
			Internal,
			Pulse,
			Argus,
			EVO,
			Undefined,
		};

		/// <summary>
		/// 0, 252, 253 and 255 are the only named loops. Loop 254 has no entry, so it gets the
		/// default numbered name.
		/// </summary>
		private enum Loop
		{
			OnBoard = 0,
			UserInterface = 252,
			Expansion = 253,
			Peripheral = 255,
        };

        /// <summary>
        /// In Point.IsHiddenInput this value is matched against a point's sub-address, not its
        /// address.
        /// </summary>
        private const byte PanelControlKeysEvacuateAddress = 5;
        private const byte MainsMonitorAddress = 14;
        private const byte PanelControlKeysAddress = 15;
        private const byte RedundantControllerAddress = 82;
    };
}
