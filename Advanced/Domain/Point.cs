/*
 * Defines the status, measurement and input-action codes that describe a panel point, and converts
 * between them. Raw bytes from loaded point data are cast to or compared with these enums.
 * GetVisibleState turns an input action into a visible state, GetPointState uses a table to reduce
 * a visible state to a broad point state, and the IsIn predicates test a point state byte.
 * IsHiddenInput combines Node's protocol, loop and address checks with measurement codes. The
 * IsMeasurement helpers instead compare the name the data layer finds for a measurement code.
 */
using Advanced.FileProcessing.NCF;
using Advanced.Data;

namespace Advanced.Domain
{
 	public class Point
	{
        public enum Existance
        {
            Unknown,
            DoesExists,
            DoesNotExist
        };

        public enum ActiveState
        {
            Unknown,
            Active,
            Inactive
        };

        /// <summary>
        /// Members take values from 0 in declaration order, for example Alarm1 is 18. These numbers
        /// are both the bytes GetPointState receives and the indexes into visibleStateToPointState.
        /// Adding or moving a member shifts every later value, so the table must change at the same
        /// position.
        /// </summary>
        public enum VisibleState
        {
            NotInUse = 0,
            Normal,
            QualifyingSamples,
            DeviceMissing,
            NewDevice,
            CorruptData,
            DoubleAddress,
            TypeChange,
            DeviceDirty,
            CalibrationFail,
            ModeFail,
            NotCommissioned,
            OpenCircuit,
            ShortCircuit,
            DeviceFault,
            TooHigh,
            TooLow,
            Record,
            Alarm1,
            Alarm2,
            Alarm3,
            FailToOpen,
            FailToClose,
            GroupDisable,
            SpecialSensitivity,
            Silence,
            Resound,
            Mute,
            Reset,
            Acknowledge,
            PreAlarm,
            SecurityAlert,
            FireEvacuate,
            FireAlarm,
            FireTest,
            ServiceRequired,
            ProgramFail,
            ConfigFail,
            DisplayFail,
            Interrupt,
            AccessLevel,
            CpuReset,
            LogErased,
            KeyLock,
            SounderMissing,
            SounderFault,
            SupplyFault,
            InputFault,
            NetworkEvent,
            NetworkLost,
            NetworkFire,
            NodeMissing,
            RTCFault,
            Control,
            Initialising,
            Calibrating,
            FTNetworkMonitorFault,
            LEDTest,
            SupervisoryAlarm,
            Unapproved,
            Overload,
            EarthFault,
            DuplicateZone,
            Standby,
            IsolatorOpen,
            SequencedAddressing,
            MainBatteryLow,
            BackupBatteryLow,
            ExternalInterference,
            FatalFault,
            ConfigChanged,
            BatteryFault,
            SignalStrengthFault,
            Tamper,
            DeviceDisable,
            DeviceEnable,
            GroupEnable,
            OutputsDisable,
            OutputsEnable,
            ZoneDisable,
            ZoneEnable,
            DelayModeOn,
            DelayModeOff,
            FireRoutingAck,
            FireProtectionAck,
            HighResistanceFault,
            FireRoutingTest,
            FSDDoorOpen,
            OutOfPaper,
            SlightlyDirty,
            Application,
            Verifying,
        };

        //The element numbers were determined by using the MEASUREMENT_TYPE_TO_STRING array
        public enum MeasurementType
        {
            /// <summary>
            /// IsHiddenInput casts these members to bytes and compares them with a point's raw
            /// measurement code, so the numbering matters: VoltsV1 is 8, Sounder is 12, Monitor is
            /// 15 and Beacon is 27. Inserting a member before any of them changes which devices are
            /// hidden.
            /// </summary>
            UnknownDevice = 0,
            IonSmokeI1,
            OptoSmokeO1,
            MultiM1,
            FireHeatH1,
            ZoneMonitor,
            CallPoint,
            ControlTemperature,
            VoltsV1,
            VoltsV2,
            VoltsV3,
            Switch,
            Sounder,
            MonitoredRelay,
            Relay,
            Monitor,
            AmpsI1,
            AmpsI2,
            COFire,
            COGas,
            Flame,
            SwitchMonitor,
            IonSmokeI2,
            OptoSmokeO2,
            MultiM2,
            FireHeatH2,
            LearntDouble,
            Beacon,
            MultiHeat,
            FireHeatH3,
            OptoSmokeO3,
            FlamePercent,
            Input1,
            Input2,
            Sensor
        };

        /// <summary>
        /// Returns true only when the name Data.FindMeasurement gives for the code exactly equals
        /// the sounder name, using ordinal, case-sensitive string equality. The result depends on
        /// that name lookup rather than on the MeasurementType numbering that IsHiddenInput uses.
        /// </summary>
        public static bool IsMeasurementSounder( byte measurement )
        {
            bool isSounder = false;
            string measurementString = Advanced.Data.Data.FindMeasurement( measurement );

            if ( measurementString == "measure_SOUNDER" )
            {
                isSounder = true;
            }

            return isSounder;
        }

        /// <summary>
        /// Uses the same lookup and exact compare as IsMeasurementSounder, and is true only for the
        /// volts V1 name.
        /// </summary>
        public static bool IsMeasurementVoltsV1( byte measurement )
        {
            bool isSounder = false;
            string measurementString = Advanced.Data.Data.FindMeasurement( measurement );

            if ( measurementString == "measure_VOLTS_V1" )
            {
                isSounder = true;
            }

            return isSounder;
        }

        /// <summary>
        /// Uses the same lookup and exact compare as IsMeasurementSounder, and is true only for the
        /// beacon name.
        /// </summary>
        public static bool IsMeasurementBeacon( byte measurement )
        {
            bool isSounder = false;
            string measurementString = Advanced.Data.Data.FindMeasurement( measurement );

            if ( measurementString == "measure_BEACON" )
            {
                isSounder = true;
            }

            return isSounder;
        }

        //The ordering of the elements is important for unknown state detection. 
        //Maint and Disabled must have the highest numbers.
        public enum PointState
        {
            /// <summary>
            /// GetPointState returns these values and the IsIn predicates compare raw state bytes
            /// with them, so their numbers from 0 in declaration order are part of the data. For
            /// example Normal is 2, Fire 3, PlantAlarm 4, PreAlarm 5, TestAlarm 6, Fault 7 and
            /// Maintenance 12.
            /// </summary>
            Unknown = 0,
            Disabled,
            Normal,    
            Fire,
            PlantAlarm,
            PreAlarm,
            TestAlarm,
            Fault,
            Function,
            Recording,
            Control,
            SupervisoryAlarm,
            Maintenance
	    }

        ///
		/// The following Inputs and Outputs actions are duplicated from the Core project to avoid
		/// the need for the unmanagedwrapper. This code is still required as loaded E2s
		/// still use the Core to perform sub-address lookup on panels. No providers or target node
		/// calls are required.
		/// 


        public enum InputAction
        {
            /// <summary>
            /// GetVisibleState casts a raw action byte straight to this enum, so each member's
            /// position is its action code, from NoAction 0 through Application 31. For example
            /// Silence is 8, Reset 11 and DisableFire 30. Reordering members would change what
            /// stored action bytes mean.
            /// </summary>
            NoAction = 0,
            Record,
            Alarm1,
            Alarm2,
            Alarm3,
            FaultSignal,
            DisableGroup,
            Sensitivity,
            Silence,
            Resound,
            Mute,
            Reset,
            Acknowledge,
	        PreAlarm,
	        SecurityAlert,
            FireEvacuate,
            Fire,
            HiLoMonitor,

            /// The following two actions are obsolete 
            KeyLock,
            Control,

            LEDTest,
            Supervisory,
            Menu,
            SeeMoreAlarms,
            FireRoutingAck,
            FireProtectionAck,
            FireRoutingTest,
            FSDOpen,
            Tamper,
            DisableZone,
            DisableFire,
            Application,
        };

        /// <summary>
        /// Lookup table indexed by the numeric VisibleState, so entry n gives the point state for
        /// the nth VisibleState member, and the comment above each entry names that slot. Worked
        /// example: VisibleState.Record is 17 and entry 17 is Recording, while Alarm1 at 18 gives
        /// PlantAlarm. A byte past the last entry never yields a value here, because GetPointState
        /// catches the out-of-range index. Entries must stay in exactly the VisibleState order.
        /// </summary>
        private static PointState[] visibleStateToPointState =
        {
            //VisibleState.NotInUse,
            PointState.Unknown,
            //VisibleState.Normal,
            PointState.Normal,
            //VisibleState.QualifyingSamples,
            PointState.Unknown,
            //VisibleState.DeviceMissing,
            PointState.Fault,
            //VisibleState.NewDevice,
            PointState.Fault,
            //VisibleState.CorruptData,
            PointState.Fault,
            //VisibleState.DoubleAddress,
            PointState.Fault,
            //VisibleState.TypeChange,
            PointState.Fault,
            //VisibleState.DeviceDirty,
            PointState.Fault,
            //VisibleState.CalibrationFail,
            PointState.Fault,
            //VisibleState.ModeFail,
            PointState.Fault,
            //VisibleState.NotCommissioned,
            PointState.Fault,
            //VisibleState.OpenCircuit,
            PointState.Fault,
            //VisibleState.ShortCircuit,
            PointState.Fault,
            //VisibleState.DeviceFault,
            PointState.Fault,
            //VisibleState.TooHigh,
            PointState.Fault,
            //VisibleState.TooLow,
            PointState.Fault,
            //VisibleState.Record
            PointState.Recording,
            //VisibleState.Alarm1,
            PointState.PlantAlarm,
            //VisibleState.Alarm2,
            PointState.PlantAlarm,
            //VisibleState.Alarm3,
            PointState.PlantAlarm,
            //VisibleState.FailToOpen,
            PointState.Fault,
            //VisibleState.FailToClose,
            PointState.Fault,
			//VisibleState.GroupDisable,
			PointState.Function,
            //VisibleState.SpecialSensitivity
            PointState.Function,
            //VisibleState.Silence,
            PointState.Function,
            //VisibleState.Resound,
            PointState.Function,
            //VisibleState.Mute
            PointState.Function,
            //VisibleState.Reset
            PointState.Function,
            //VisibleState.Acknowledge,
            PointState.Function,
            //VisibleState.PreAlarm,
            PointState.PreAlarm,
            //VisibleState.SecurityAlert,
            PointState.PlantAlarm,
            //VisibleState.FireEvacuate,
            PointState.Fire,
            //VisibleState.FireAlarm,
            PointState.Fire,
            //VisibleState.FireTest,
            PointState.TestAlarm,
            //VisibleState.ServiceRequired,
            PointState.Fault,
            //VisibleState.ProgramFail,
            PointState.Fault,
            //VisibleState.ConfigFail,
            PointState.Fault,
            //VisibleState.DisplayFail,
            PointState.Fault,

            //Following are obsolete and should never occur
            //VisibleState.Interrupt,
            PointState.Unknown,
            //VisibleState.AccessLevel,
            PointState.Unknown,
            //VisibleState.CpuReset,
            PointState.Unknown,
            //VisibleState.LogErased,
            PointState.Unknown,

            //VisibleState.KeyLock,
            PointState.Function,
            //VisibleState.SounderMissing,
            PointState.Fault,
            //VisibleState.SounderFault,
            PointState.Fault,
            //VisibleState.SupplyFault,
            PointState.Fault,
            //VisibleState.InputFault,
            PointState.Fault,
            //VisibleState.NetworkEvent,
            PointState.Unknown,
            //VisibleState.NetworkLost,
            PointState.Fault,
            //VisibleState.NetworkFire,
            PointState.Fire,
            //VisibleState.NodeMissing,
            PointState.Fault,
            //VisibleState.RTCFault,
            PointState.Fault,
            //VisibleState.Control,
            PointState.Control,
            //VisibleState.Initialising
            PointState.Normal,
            //VisibleState.Calibrating
            PointState.Normal,
            //VisibleState.FTNetworkMonitorFault
            PointState.Fault,

            //Following are only seen in PH3 Rev8
            //VisibleState.LEDTest
            PointState.Function,
            //VisibleState.SupervisoryAlarm,
            PointState.SupervisoryAlarm,
            //VisibleState.Unapproved,
            PointState.Fault,
            //VisibleState.Overload,
            PointState.Fault,
            //VisibleState.EarthFault
            PointState.Fault,           
            //VisibleState.DuplicateZone
            PointState.Fault,
            //VisibleState.Standby,
            PointState.Normal,
            //VisibleState.IsolatorOpen,
            PointState.Fault,
            //VisibleState.SequencedAddressing,
            PointState.Fault,
            //VisibleState.MainBatteryLow,
            PointState.Fault,
            //VisibleState.BackupBatteryLow,
            PointState.Fault,
            //VisibleState.ExternalInterference
            PointState.Fault,
            //VisibleState.FatalFault,
            PointState.Fault,
            //VisibleState.ConfigChanged
            PointState.Fault,
            //VisibleState.BatteryFault,
            PointState.Fault,
            //VisibleState.SignalStrengthFault,
            PointState.Fault,
            //VisibleState.Tamper
            PointState.Fault,
            //VisibleState.DeviceDisable
            PointState.Function,
            //VisibleState.DeviceEnable,
            PointState.Function,
            //VisibleState.GroupEnable,
            PointState.Function,
            //VisibleState.OutputsDisable
            PointState.Function,
            //VisibleState.OutputsEnable,
            PointState.Function,
            //VisibleState.ZoneDisable
            PointState.Function,
            //VisibleState.ZoneEnable,
            PointState.Function,
            //VisibleState.DelayModeOn,
            PointState.Function,
            //VisibleState.DelayModeOff,
            PointState.Function,
            //VisibleState.FireRoutingAck
            PointState.Function,
            //VisibleState.FireProtectionAck,
            PointState.Function,
            //VisibleState.HighResistanceFault
            PointState.Fault,
            //VisibleState.FireRoutingTest,
            PointState.Function,
            //VisibleState.FSDDoorOpen,
            PointState.Fault,
            //VisibleState.OutOfPaper,
            PointState.Fault,
            //VisibleState.SlightlyDirty,
            PointState.Maintenance,
            //VisibleState.Application
            PointState.Function,
            //VisibleState.Verifying
            PointState.PreAlarm
        };

		/// <summary>
		/// Returns true when any of three independent checks matches. Each check can only set the
		/// flag, never clear it, so their order does not change the result. The point's Loop,
		/// Address, SubAddress, Measurement and Device bytes are read directly, so a null point
		/// throws when its first field is read.
		/// </summary>
		public static bool IsHiddenInput( byte protocol, FilePoint point )
        {
            bool isHidden = false;

            // The first check covers every point when the protocol byte is 0 (Apollo). For other
            // protocols it covers only points on the onboard loop 0, the expansion loop 253 or the
            // peripheral loop 255, so points on ordinary loops of a non-Apollo protocol skip it.
            if ( Node.IsProtocolApollo( protocol ) || 
                Node.IsOnboardLoop( point.Loop ) || 
                Node.IsExpansionLoop( point.Loop ) || 
                Node.IsPeripheralLoop( point.Loop ) )
            {            
                // Within that scope a sounder (12) or volts V1 (8) measurement is always hidden. A
                // beacon (27) is hidden only with device code 100, so a beacon on loop 0 with
                // device 101 stays visible, while with device 100 it is hidden.
                if ( point.Measurement == (byte) MeasurementType.Sounder ||
                     point.Measurement == (byte) MeasurementType.VoltsV1 ||
                     ( point.Measurement == (byte) MeasurementType.Beacon && point.Device == 100 ) )
                {
                    isHidden = true;
                }
            }

            // The second check ignores protocol: a monitor measurement (15) at address 82 on the
            // peripheral loop 255 is hidden. The same measurement at any other address or loop is
            // not hidden by this check.
            if ( Node.IsPeripheralLoop( point.Loop ) && 
                 Node.IsRedundantControllerAddress( point.Address ) && 
                 point.Measurement == (byte) MeasurementType.Monitor )
            {
                isHidden = true;
            }

            //Panel control keys and Mains Monitor
            if ( Node.IsOnboardLoop( point.Loop ) )
            {
                // The third check applies only to the onboard loop. It hides address 15 with
                // sub-address 5 and address 14 with sub-address 1, whatever their measurement. The
                // evacuate-key helper is passed the sub-address, so address 15 sub-address 5 is
                // hidden while address 15 sub-address 4 is not.
                if ( ( Node.IsPanelControlKeysAddress( point.Address ) && Node.IsEvacuateKeyAddress( point.SubAddress ) ) || 
                     ( Node.IsMainsMonitorAddress( point.Address ) && point.SubAddress == 1 ) )
                {
                    isHidden = true;
                }
            }

            return isHidden;
        }

        /// <summary>
        /// Each predicate casts one PointState to a byte and tests equality, so IsInFire is true
        /// only for 3, IsInFault only for 7 and IsInMaintenance only for 12. A byte outside the
        /// enum returns false from all of them.
        /// </summary>
        public static bool IsInFire( byte state )
        {
            return state == (byte) PointState.Fire;
        }

        public static bool IsInPlantAlarm( byte state )
        {
            return state == (byte) PointState.PlantAlarm;
        }

        public static bool IsInTestAlarm( byte state )
        {
            return state == (byte) PointState.TestAlarm;
        }

        public static bool IsInPreAlarm( byte state )
        {
            return state == (byte) PointState.PreAlarm;
        }

        public static bool IsInFault( byte state )
        {
            return state == (byte) PointState.Fault;
        }

        public static bool IsInSupervisoryAlarm( byte state )
        {
            return state == (byte) PointState.SupervisoryAlarm;
        }

        public static bool IsInMaintenance( byte state )
        {
            return state == (byte) PointState.Maintenance;
        }

        /// <summary>
        /// Converts a visible state byte to its broad point state by table index, for example 34
        /// (FireTest) gives TestAlarm. A byte at or past the table length throws an index
        /// exception, which the empty catch swallows, leaving the Unknown default.
        /// </summary>
        public static PointState GetPointState( byte visibleState )
        {
            PointState pointState = PointState.Unknown;

            try
            {
                pointState = visibleStateToPointState[ visibleState ];
            }
            catch { }

            return pointState;
        }

        /// <summary>
        /// Maps a raw input action byte to the visible state it raises. The cast accepts any byte,
        /// so NoAction, bytes with no InputAction member and members without a case all fall to the
        /// default and return NotInUse (0).
        /// </summary>
        public static VisibleState GetVisibleState( byte action )
        {
            InputAction inputAction = (InputAction) action;
            VisibleState visibleState = VisibleState.NotInUse;

			switch ( inputAction )
            {
                case InputAction.Record: visibleState = VisibleState.Record; break;
                case InputAction.Alarm1: visibleState = VisibleState.Alarm1; break;
                case InputAction.Alarm2: visibleState = VisibleState.Alarm2; break;
                case InputAction.Alarm3: visibleState = VisibleState.Alarm3; break;
                // Most actions map to the state of the same name. The exceptions are FaultSignal
                // to DeviceFault, DisableGroup to GroupDisable, Sensitivity to SpecialSensitivity,
                // Fire to FireAlarm, HiLoMonitor to TooHigh, Supervisory to SupervisoryAlarm,
                // FSDOpen to FSDDoorOpen and DisableZone to ZoneDisable.
                case InputAction.FaultSignal: visibleState = VisibleState.DeviceFault; break;
                case InputAction.DisableGroup: visibleState = VisibleState.GroupDisable; break;
                case InputAction.Sensitivity: visibleState = VisibleState.SpecialSensitivity; break;
                case InputAction.Silence: visibleState = VisibleState.Silence; break;
                case InputAction.Resound: visibleState = VisibleState.Resound; break;
                // Silence, Resound, Mute and Reset produce the only visible states that
                // ControlKey.GetKey turns into keys. For example action 10 gives Mute, which
                // GetKey maps to key code 4.
                case InputAction.Mute: visibleState = VisibleState.Mute; break;
                case InputAction.Reset: visibleState = VisibleState.Reset; break;
                case InputAction.Acknowledge: visibleState = VisibleState.Acknowledge; break;
                case InputAction.PreAlarm: visibleState = VisibleState.PreAlarm; break;
                case InputAction.SecurityAlert: visibleState = VisibleState.SecurityAlert; break;
                case InputAction.FireEvacuate: visibleState = VisibleState.FireEvacuate; break;
                case InputAction.Fire: visibleState = VisibleState.FireAlarm; break;
                case InputAction.HiLoMonitor: visibleState = VisibleState.TooHigh; break;
                case InputAction.KeyLock: visibleState = VisibleState.KeyLock; break;
                case InputAction.Control: visibleState = VisibleState.Control; break;
                case InputAction.LEDTest: visibleState = VisibleState.LEDTest; break;
                case InputAction.Supervisory: visibleState = VisibleState.SupervisoryAlarm; break;
                case InputAction.FireRoutingAck: visibleState = VisibleState.FireRoutingAck; break;
                case InputAction.FireProtectionAck: visibleState = VisibleState.FireProtectionAck; break;
                case InputAction.FireRoutingTest: visibleState = VisibleState.FireRoutingTest; break;
                case InputAction.FSDOpen: visibleState = VisibleState.FSDDoorOpen; break;
                case InputAction.Tamper: visibleState = VisibleState.Tamper; break;
                case InputAction.DisableZone: visibleState = VisibleState.ZoneDisable; break;
                case InputAction.Application: visibleState = VisibleState.Application; break;

                // Menu, SeeMoreAlarms and DisableFire have no case, so like NoAction they return
                // NotInUse. For example action 30 returns 0, and GetPointState then gives Unknown
                // for it.
                case InputAction.NoAction:
                default:
                    break;
            }

            return visibleState;
        }
    };
};
