/*
 * Models one zone's condition flags, keeping each as a private boolean and as one bit of a 32-bit
 * word. Every public property setter calls a private Set method. That method stores the boolean
 * and then sets or clears the matching bit in state, so the two stay in step. Readers can check
 * the booleans one at a time, or read State once and test it against ZoneCondition masks built
 * from the private bit constants at the end of the class. The only order the code needs is
 * construction before use.
 */
namespace Advanced.Domain
{
	/// <summary>
	/// Holds a zone's conditions twice: as individual booleans and as bits in State. Callers test
	/// State against ZoneCondition masks.
	/// </summary>
	public class Zone
	{		
		/// <summary>
		/// Bit set built from the masks at the bottom of the class. It starts at 0 and setting a
		/// property ORs in that property's bit.
		/// </summary>
		public uint State
		{
			// Returns the word as built by the setters. For example, after InFire and InFault are
			// set to true it reads 1 | 16 = 17, and setting InFire back to false leaves 16.
			get { return state; }
		}
        
		/// <summary>
		/// Each property below has the same shape: the getter returns the stored boolean and the
		/// setter delegates to its Set method. Reading a property never touches state, and writing
		/// one updates both the boolean and the bit.
		/// </summary>
		public bool InFire
		{
			get { return inFire; }
			set { SetInFire( value ); }
		}

		/// <summary>
		/// Double-knock fire has its own bit 1, separate from bit 0, so setting this alone does not
		/// make IsInFire or FireCondition match.
		/// </summary>
		public bool InDoubleKnockFire
		{
			get { return inDoubleKnockFire; }
			set { SetInDoubleKnockFire( value ); }
		}

		public bool InPlantAlarm
		{
			get { return inPlantAlarm; }
			set { SetInPlantAlarm( value ); }
		}

		public bool InPreAlarm
		{
			get { return inPreAlarm; }
			set { SetInPreAlarm( value ); }
		}

		public bool InFault
		{
			get { return inFault; }
			set { SetInFault( value ); }
		}

		/// <summary>
		/// This flag and AnyInputsNotDisabled are independent bits, 5 and 13, and nothing here
		/// links them. Both can be true together, and WithAnyInputsCondition matches when either is
		/// set.
		/// </summary>
		public bool AnyInputsDisabled
		{
			get { return anyInputsDisabled; }
			set { SetAnyInputsDisabled( value ); }
		}

		public bool AnyOutputsDisabled
		{
			get { return anyOutputsDisabled; }
			set { SetAnyOutputsDisabled( value ); }
		}

		/// <summary>
		/// Stored in bit 7, which has no ZoneCondition entry, so a caller can only test it through
		/// this property or by masking State with 128 itself.
		/// </summary>
		public bool InActiveControl
		{
			get { return inActiveControl; }
			set { SetInActiveControl( value ); }
		}

		public bool CategoryAFire
		{
			get { return categoryAFire; }
			set { SetCategoryAFire( value ); }
		}

		public bool CategoryBFire
		{
			get { return categoryBFire; }
			set { SetCategoryBFire( value ); }
		}

		/// <summary>
		/// Shares its name with ZoneCondition.UnacknowledgedCondition. The setter reaches the enum
		/// member by qualifying it with the enum name, and both refer to bit 10.
		/// </summary>
		public bool UnacknowledgedCondition
		{
			get { return unacknowledgedCondition; }
			set { SetUnacknowledgedCondition( value ); }
		}

		public bool InTestAlarm
		{
			get { return inTestAlarm; }
			set { SetInTestAlarm( value ); }
		}

		/// <summary>
		/// Test state is bit 12, distinct from test alarm's bit 11, so AnyENAlarmCondition does not
		/// match a zone that is only in test state.
		/// </summary>
		public bool InTestState
		{
			get { return inTestState; }
			set { SetInTestState( value ); }
		}

		public bool AnyInputsNotDisabled
		{
			get { return anyInputsNotDisabled; }
			set { SetAnyInputsNotDisabled( value ); }
		}

		public bool AnyOutputsNotDisabled
		{
			get { return anyOutputsNotDisabled; }
			set { SetAnyOutputsNotDisabled( value ); }
		}

		public bool InSupervisoryAlarm
		{
			get { return inSupervisoryAlarm; }
			set { SetInSupervisoryAlarm( value ); }
		}

		public bool ViewablePanelPointInZone
		{
			get { return viewablePanelPointInZone; }
			set { SetViewablePanelPointInZone( value ); }
		}

		public bool MaintenanceWarning
		{
			get { return maintenanceWarning; }
			set { SetMaintenanceWarning( value ); }
		}

		/// <summary>
		/// The three sounder flags occupy bits 21 to 23 and none has a ZoneCondition entry.
		/// </summary>
		public bool SounderSilencedInZone
		{
			get { return sounderSilencedInZone; }
			set { SetSounderSilencedInZone( value ); }
		}

		public bool SounderFaultInZone
		{
			get { return sounderFaultInZone; }
			set { SetSounderFaultInZone( value ); }
		}

		public bool SounderDisabledInZone
		{
			get { return sounderDisabledInZone; }
			set { SetSounderDisabledInZone( value ); }
		}

		/// <summary>
		/// Fire protection and the three fire-routing flags use bits 27 to 30, and none appears in
		/// ZoneCondition.
		/// </summary>
		public bool FireProtectionActivatedInZone
		{
			get { return fireProtectionActivatedInZone; }
			set { SetFireProtectionActivatedInZone( value ); }
		}

		public bool FireRoutingActivatedInZone
		{
			get { return fireRoutingActivatedInZone; }
			set { SetFireRoutingActivatedInZone( value ); }
		}

		public bool FireRoutingFaultInZone
		{
			get { return fireRoutingFaultInZone; }
			set { SetFireRoutingFaultInZone( value ); }
		}

		public bool FireRoutingDisabledInZone
		{
			get { return fireRoutingDisabledInZone; }
			set { SetFireRoutingDisabledInZone( value ); }
		}

		/// <summary>
		/// Mask values for testing State. Composite entries combine bits. AnyENAlarmCondition is 4
		/// | 8 | 2048 = 2060, and WithAnyInputsCondition is 8192 | 32 = 8224. Test composites with
		/// (State &amp; mask) != 0, not with equality.
		/// </summary>
		public enum ZoneCondition : uint
		{        
			/// <summary>
			/// Each single-bit entry equals one private mask. An equality test against one only
			/// succeeds when State has no other bit set, so a masked test is the reliable check.
			/// </summary>
			FireCondition                   = inFireMask, 
			DKFireCondition                 = inDoubleKnockFireMask, 
			PlantAlarmCondition             = inPlantAlarmMask, 
			PreAlarmCondition               = inPreAlarmMask, 
			FaultCondition                  = inFaultMask, 
			CategoryAFireCondition          = categoryAFireMask, 
			CategoryBFireCondition          = categoryBFireMask, 
			TestAlarmCondition              = inTestAlarmMask, 
			/// <summary>
			/// Covers plant alarm, pre-alarm and test alarm, but not fire.
			/// </summary>
			AnyENAlarmCondition             = inPlantAlarmMask | inPreAlarmMask | inTestAlarmMask,
			/// <summary>
			/// Matches a zone that has inputs, whether or not they are disabled.
			/// </summary>
			WithAnyInputsCondition          = anyInputsNotDisabledMask | anyInputsDisabledMask,
			/// <summary>
			/// Tests only bit 13. A zone whose inputs are all disabled (bit 5 alone) fails this
			/// check but still matches WithAnyInputsCondition.
			/// </summary>
			WithEnabledInput                = anyInputsNotDisabledMask, 
			/// <summary>
			/// Combines bits 14 and 6, giving 16384 | 64 = 16448, so it matches a zone with enabled
			/// or disabled outputs.
			/// </summary>
			WithAnyOutputsCondition         = anyOutputsNotDisabledMask | anyOutputsDisabledMask,
			WithEnabledOutput               = anyOutputsNotDisabledMask, 
			InputDisablementCondition       = anyInputsDisabledMask, 
			OutputDisablementCondition      = anyOutputsDisabledMask, 
			/// <summary>
			/// Built from the two enum members above rather than raw masks, giving 32 | 64 = 96.
			/// </summary>
			AnyDisablementCondition         = InputDisablementCondition | OutputDisablementCondition, 
			UnacknowledgedCondition         = unacknowledgedConditionMask, 
			SupervisoryCondition            = inSupervisoryAlarmMask, 
			ViewablePanelPointCondition     = viewablePanelPointInZoneMask,	
			WarningCondition                = maintenanceWarningMask
		};

		/// <summary>
		/// Reads the fire bit from any state value passed in, not from this zone's own State.
		/// </summary>
		public bool IsInFire( uint state )
		{
			// With state 3 the AND keeps bit 0 and returns true. With state 2 (double-knock only)
			// the AND yields 0 and returns false.
			return ( ( state & (uint)ZoneCondition.FireCondition  ) != 0 );
		}

		/// <summary>
		/// A new zone has no condition bits set.
		/// </summary>
		public Zone()
		{
			// Matches the field initialisers, which all start false, so the booleans and the word
			// agree from construction onward.
			state = 0;
		}

		/// <summary>
		/// Each setter writes the boolean first and then the bit. Setting true ORs the bit in, and
		/// setting false ANDs with its complement, so no other bit is touched. For example, state
		/// 17 with SetInFire(false) becomes 17 &amp; ~1 = 16, and repeating the same value leaves
		/// state unchanged.
		/// </summary>
		private void SetInFire( bool value )
		{
			inFire = value;
			if ( value ) state |= (uint)ZoneCondition.FireCondition;
			else state &= ~(uint)ZoneCondition.FireCondition;
		}

		private void SetInDoubleKnockFire( bool value )
		{
			inDoubleKnockFire = value;
			if ( value ) state |= (uint)ZoneCondition.DKFireCondition;
			else state &= ~(uint)ZoneCondition.DKFireCondition;
		}

		private void SetInPlantAlarm( bool value )
		{
			inPlantAlarm = value;
			if ( value ) state |= (uint)ZoneCondition.PlantAlarmCondition;
			else state &= ~(uint)ZoneCondition.PlantAlarmCondition;
		}

		private void SetInPreAlarm( bool value )
		{
			inPreAlarm = value;
			if ( value ) state |= (uint)ZoneCondition.PreAlarmCondition;
			else state &= ~(uint)ZoneCondition.PreAlarmCondition;
		}

		private void SetInFault( bool value )
		{
			inFault = value;
			if ( value ) state |= (uint)ZoneCondition.FaultCondition;
			else state &= ~(uint)ZoneCondition.FaultCondition;
		}

		/// <summary>
		/// InputDisablementCondition is the same single bit 5 as anyInputsDisabledMask, so this
		/// clears only that bit and not the composite input masks.
		/// </summary>
		private void SetAnyInputsDisabled( bool value )
		{
			anyInputsDisabled = value;
			if ( value ) state |= (uint)ZoneCondition.InputDisablementCondition;
			else state &= ~(uint)ZoneCondition.InputDisablementCondition;
		}

		private void SetAnyOutputsDisabled( bool value )
		{
			anyOutputsDisabled = value;
			if ( value ) state |= (uint)ZoneCondition.OutputDisablementCondition;
			else state &= ~(uint)ZoneCondition.OutputDisablementCondition;
		}

		private void SetInActiveControl( bool value )
		{
			inActiveControl = value;
			// Active control, test state, "not disabled", sounder and fire-routing bits have no
			// ZoneCondition entry, so their setters use the private masks directly.
			if ( value ) state |= inActiveControlMask;
			else state &= ~inActiveControlMask;
		}

		private void SetCategoryAFire( bool value )
		{
			categoryAFire = value;
			if ( value ) state |= (uint)ZoneCondition.CategoryAFireCondition;
			else state &= ~(uint)ZoneCondition.CategoryAFireCondition;
		}

		private void SetCategoryBFire( bool value )
		{
			categoryBFire = value;
			if ( value ) state |= (uint)ZoneCondition.CategoryBFireCondition;
			else state &= ~(uint)ZoneCondition.CategoryBFireCondition;
		}

		private void SetUnacknowledgedCondition( bool value )
		{
			unacknowledgedCondition = value;
			if ( value ) state |= (uint)ZoneCondition.UnacknowledgedCondition;
			else state &= ~(uint)ZoneCondition.UnacknowledgedCondition;
		}

		private void SetInTestAlarm( bool value )
		{
			inTestAlarm = value;
			if ( value ) state |= (uint)ZoneCondition.TestAlarmCondition;
			else state &= ~(uint)ZoneCondition.TestAlarmCondition;
		}

		private void SetInTestState( bool value )
		{
			inTestState = value;
			if ( value ) state |= inTestStateMask;
			else state &= ~inTestStateMask;
		}

		/// <summary>
		/// Clearing bit 13 leaves bit 5 as it is. A zone can therefore drop its enabled-input flag
		/// and still show disabled inputs.
		/// </summary>
		private void SetAnyInputsNotDisabled( bool value )
		{
			anyInputsNotDisabled = value;
			if ( value ) state |= anyInputsNotDisabledMask;
			else state &= ~anyInputsNotDisabledMask;
		}

		/// <summary>
		/// Mirrors the input pair: bit 14 is independent of the output-disabled bit 6, and
		/// WithEnabledOutput tests only this bit.
		/// </summary>
		private void SetAnyOutputsNotDisabled( bool value )
		{
			anyOutputsNotDisabled = value;
			if ( value ) state |= anyOutputsNotDisabledMask;
			else state &= ~anyOutputsNotDisabledMask;
		}

		private void SetInSupervisoryAlarm( bool value )
		{
			inSupervisoryAlarm = value;
			if ( value ) state |= (uint)ZoneCondition.SupervisoryCondition;
			else state &= ~(uint)ZoneCondition.SupervisoryCondition;
		}

		private void SetViewablePanelPointInZone( bool value )
		{
			viewablePanelPointInZone = value;
			if ( value ) state |= (uint)ZoneCondition.ViewablePanelPointCondition;
			else state &= ~(uint)ZoneCondition.ViewablePanelPointCondition;
		}

		/// <summary>
		/// WarningCondition maps to bit 18, the last bit before the unused gap at 19 and 20.
		/// </summary>
		private void SetMaintenanceWarning( bool value )
		{
			maintenanceWarning = value;
			if ( value ) state |= (uint)ZoneCondition.WarningCondition;
			else state &= ~(uint)ZoneCondition.WarningCondition;
		}

		private void SetSounderSilencedInZone( bool value )
		{
			sounderSilencedInZone = value;
			if ( value ) state |= sounderSilencedInZoneMask;
			else state &= ~sounderSilencedInZoneMask;
		}

		private void SetSounderFaultInZone( bool value )
		{
			sounderFaultInZone = value;
			if ( value ) state |= sounderFaultInZoneMask;
			else state &= ~sounderFaultInZoneMask;
		}

		private void SetSounderDisabledInZone( bool value )
		{
			sounderDisabledInZone = value;
			if ( value ) state |= sounderDisabledInZoneMask;
			else state &= ~sounderDisabledInZoneMask;
		}

		private void SetFireProtectionActivatedInZone( bool value )
		{
			fireProtectionActivatedInZone = value;
			if ( value ) state |= fireProtectionActivatedInZoneMask;
			else state &= ~fireProtectionActivatedInZoneMask;
		}

		private void SetFireRoutingActivatedInZone( bool value )
		{
			fireRoutingActivatedInZone = value;
			if ( value ) state |= fireRoutingActivatedInZoneMask;
			else state &= ~fireRoutingActivatedInZoneMask;
		}

		private void SetFireRoutingFaultInZone( bool value )
		{
			fireRoutingFaultInZone = value;
			if ( value ) state |= fireRoutingFaultInZoneMask;
			else state &= ~fireRoutingFaultInZoneMask;
		}

		private void SetFireRoutingDisabledInZone( bool value )
		{
			fireRoutingDisabledInZone = value;
			if ( value ) state |= fireRoutingDisabledInZoneMask;
			else state &= ~fireRoutingDisabledInZoneMask;
		}

		/// <summary>
		/// Initialised to false to match state = 0. Each field is written only by its own Set
		/// method, which keeps it equal to its bit in state.
		/// </summary>
		private bool inFire = false;
		private bool inDoubleKnockFire = false;
		private bool inPlantAlarm = false;
		private bool inPreAlarm = false;
		private bool inFault = false;       
		private bool anyInputsDisabled = false;
		private bool anyOutputsDisabled = false;
		private bool inActiveControl = false;
		private bool categoryAFire = false;
		private bool categoryBFire = false;
		private bool unacknowledgedCondition = false;
		private bool inTestAlarm = false;
		private bool inTestState = false;
		private bool anyInputsNotDisabled = false;
		private bool anyOutputsNotDisabled = false;
		private bool inSupervisoryAlarm = false;
		private bool viewablePanelPointInZone = false;
		private bool maintenanceWarning = false;
		private bool sounderSilencedInZone = false;
		private bool sounderFaultInZone = false;
		private bool sounderDisabledInZone = false;
		private bool fireProtectionActivatedInZone = false;
		private bool fireRoutingActivatedInZone = false;
		private bool fireRoutingFaultInZone = false;
		private bool fireRoutingDisabledInZone = false;

		/// <summary>
		/// Holds one bit per boolean above. Only the constructor and the Set methods write it.
		/// </summary>
		private uint state;
        
		/// <summary>
		/// Bit positions are fixed because State values are tested against them. Bits 15, 19, 20
		/// and 24 to 26 are unused, and bit 31 is free. A new flag must take a free bit so it does
		/// not alias an existing one.
		/// </summary>
		private const uint inFireMask = 1u << 0;
		/// <summary>
		/// Each constant is a single distinct bit, so ORing any set of them never disturbs a
		/// neighbour and every flag can be cleared on its own.
		/// </summary>
		private const uint inDoubleKnockFireMask = 1u << 1;
		private const uint inPlantAlarmMask = 1u << 2;
		private const uint inPreAlarmMask = 1u << 3;
		private const uint inFaultMask = 1u << 4;
		private const uint anyInputsDisabledMask = 1u << 5;
		private const uint anyOutputsDisabledMask = 1u << 6;
		private const uint inActiveControlMask = 1u << 7;
		private const uint categoryAFireMask = 1u << 8;
		private const uint categoryBFireMask = 1u << 9;
		private const uint unacknowledgedConditionMask = 1u << 10;
		private const uint inTestAlarmMask = 1u << 11;
		private const uint inTestStateMask = 1u << 12;
		private const uint anyInputsNotDisabledMask = 1u << 13;
		private const uint anyOutputsNotDisabledMask = 1u << 14;
		/// <summary>
		/// Bit 15 is skipped, so supervisory alarm starts at 65536 (1u &lt;&lt; 16).
		/// </summary>
		private const uint inSupervisoryAlarmMask = 1u << 16;
		private const uint viewablePanelPointInZoneMask = 1u << 17;
		private const uint maintenanceWarningMask = 1u << 18;
		/// <summary>
		/// The sounder masks resume at bit 21 after the gap at 19 and 20, giving 2097152, 4194304
		/// and 8388608.
		/// </summary>
		private const uint sounderSilencedInZoneMask = 1u << 21;
		private const uint sounderFaultInZoneMask = 1u << 22;
		private const uint sounderDisabledInZoneMask = 1u << 23;
		/// <summary>
		/// After the gap at 24 to 26, the fire-protection and routing bits run from 134217728 (1u
		/// &lt;&lt; 27) up to 1073741824 (1u &lt;&lt; 30).
		/// </summary>
		private const uint fireProtectionActivatedInZoneMask = 1u << 27;
		private const uint fireRoutingActivatedInZoneMask = 1u << 28;
		private const uint fireRoutingFaultInZoneMask = 1u << 29;
		private const uint fireRoutingDisabledInZoneMask = 1u << 30;
	};
}
