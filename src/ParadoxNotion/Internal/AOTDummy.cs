#pragma warning disable 612

namespace ParadoxNotion.Internal {

	///DO NOT use this class. It is AOT optimization hack for compiling ahead of time required boxed versions of the system generics on certain platforms (such as iOS).
	internal class AOTDummy {

		/// <summary>
		/// Holds one call to GraphOwner.SendEvent&lt;T&gt; for each type argument in the shared
		/// list, so each closed form SendEvent&lt;bool&gt;, SendEvent&lt;float&gt; and so on
		/// appears as a real call site. The method is private and nothing in the class calls it.
		/// Its body only has to compile, and it is never meant to run. Each added line must still
		/// type-check, so a new type argument has to satisfy whatever constraints
		/// SendEvent&lt;T&gt; declares.
		/// </summary>
		void GraphOwner_SendEvent_1() {
			// default of a class type is a null reference, so f is null. Every call below would
			// throw NullReferenceException if this method ever ran. That is acceptable only
			// because the calls exist to be compiled, not executed. Keep the method uncalled;
			// giving f a real owner would turn these lines into 34 live event sends.
			var f = default(NodeCanvas.Framework.GraphOwner);
			// Both arguments are default values, here a null name and false. The values never
			// matter, because the call never runs. What matters is the explicit type argument,
			// which fixes the closed method as SendEvent<bool> even where inference would pick
			// another type.
			f.SendEvent<bool>(default(string), default(bool));
			f.SendEvent<float>(default(string), default(float));
			f.SendEvent<int>(default(string), default(int));
			f.SendEvent<UnityEngine.Vector2>(default(string), default(UnityEngine.Vector2));
			f.SendEvent<UnityEngine.Vector3>(default(string), default(UnityEngine.Vector3));
			f.SendEvent<UnityEngine.Vector4>(default(string), default(UnityEngine.Vector4));
			f.SendEvent<UnityEngine.Quaternion>(default(string), default(UnityEngine.Quaternion));
			f.SendEvent<UnityEngine.Keyframe>(default(string), default(UnityEngine.Keyframe));
			f.SendEvent<UnityEngine.Bounds>(default(string), default(UnityEngine.Bounds));
			f.SendEvent<UnityEngine.Color>(default(string), default(UnityEngine.Color));
			f.SendEvent<UnityEngine.Rect>(default(string), default(UnityEngine.Rect));
			f.SendEvent<UnityEngine.ContactPoint>(default(string), default(UnityEngine.ContactPoint));
			f.SendEvent<UnityEngine.ContactPoint2D>(default(string), default(UnityEngine.ContactPoint2D));
			// Collision and Collision2D sit in the same list as the struct types above. This keeps
			// the three methods and twelve groups aligned entry for entry, even where a type
			// argument could share code with other reference types.
			f.SendEvent<UnityEngine.Collision>(default(string), default(UnityEngine.Collision));
			f.SendEvent<UnityEngine.Collision2D>(default(string), default(UnityEngine.Collision2D));
			f.SendEvent<UnityEngine.RaycastHit>(default(string), default(UnityEngine.RaycastHit));
			f.SendEvent<UnityEngine.RaycastHit2D>(default(string), default(UnityEngine.RaycastHit2D));
			f.SendEvent<UnityEngine.Space>(default(string), default(UnityEngine.Space));
			f.SendEvent<UnityEngine.LayerMask>(default(string), default(UnityEngine.LayerMask));
			f.SendEvent<DrawCardGenericTask.CARD_CATEGORY>(default(string), default(DrawCardGenericTask.CARD_CATEGORY));
			f.SendEvent<CardRarity>(default(string), default(CardRarity));
			f.SendEvent<CardType>(default(string), default(CardType));
			f.SendEvent<ChanceType>(default(string), default(ChanceType));
			f.SendEvent<CompanionType>(default(string), default(CompanionType));
			// Two different types share the simple name CONDITION_TYPE. This line uses the one
			// nested in DrawCardGenericTask, and the next line uses the one nested in
			// ConditionTaskCardCompanion. They are told apart only by their enclosing type, so
			// both qualifiers must stay. Each outer type gets its own closed SendEvent
			// instantiation.
			f.SendEvent<DrawCardGenericTask.CONDITION_TYPE>(default(string), default(DrawCardGenericTask.CONDITION_TYPE));
			f.SendEvent<ConditionTaskCardCompanion.CONDITION_TYPE>(default(string), default(ConditionTaskCardCompanion.CONDITION_TYPE));
			f.SendEvent<CreatureType>(default(string), default(CreatureType));
			f.SendEvent<PendulumZoneGroup.Direction>(default(string), default(PendulumZoneGroup.Direction));
			// Fentera.EnvironmentalStates is spelled out in full here and on the next line because
			// no using directive imports it. The same full path is repeated in every list below.
			// Renaming or moving that namespace means editing all fifteen places where each of
			// these two types appears.
			f.SendEvent<Fentera.EnvironmentalStates.EnvironmentStateFaction>(default(string), default(Fentera.EnvironmentalStates.EnvironmentStateFaction));
			f.SendEvent<Fentera.EnvironmentalStates.EnvironmentStateType>(default(string), default(Fentera.EnvironmentalStates.EnvironmentStateType));
			f.SendEvent<Equipment.EquipmentType>(default(string), default(Equipment.EquipmentType));
			f.SendEvent<Handedness>(default(string), default(Handedness));
			f.SendEvent<Keyword>(default(string), default(Keyword));
			// This is the last of the 34 type arguments. The three methods and twelve class groups
			// all end with this same entry. A new type argument is appended consistently only when
			// it is added to the end of all fifteen lists, giving one more call in each method and
			// one more subclass in each group.
			f.SendEvent<WheelSpinTask.SHUFFLE_TYPE>(default(string), default(WheelSpinTask.SHUFFLE_TYPE));
		}

		/// <summary>
		/// Mirrors SendEvent_1, but for IBlackboard.GetVariable&lt;T&gt;, which takes only a name,
		/// so only the type argument varies between lines. Like the other methods it is private and
		/// not called inside the class. It exists so that each closed GetVariable&lt;T&gt; for the
		/// 34 types is referenced in compiled code.
		/// </summary>
		void IBlackboard_GetVariable_1() {
			// IBlackboard is an interface, so its default is null, and f is null for the whole
			// body. As in SendEvent_1, running any line would throw. These calls go through the
			// interface, so they name the interface's generic method, not that of any implementing
			// class.
			var f = default(NodeCanvas.Framework.IBlackboard);
			// The returned object is discarded. Only the closed call GetVariable<bool> with a null
			// name is wanted. Because no argument mentions T, the explicit <bool> is the only
			// thing that selects the instantiation. Writing the call without a type argument would
			// not compile, since T cannot be inferred from a string alone.
			f.GetVariable<bool>(default(string));
			f.GetVariable<float>(default(string));
			f.GetVariable<int>(default(string));
			f.GetVariable<UnityEngine.Vector2>(default(string));
			f.GetVariable<UnityEngine.Vector3>(default(string));
			f.GetVariable<UnityEngine.Vector4>(default(string));
			f.GetVariable<UnityEngine.Quaternion>(default(string));
			f.GetVariable<UnityEngine.Keyframe>(default(string));
			f.GetVariable<UnityEngine.Bounds>(default(string));
			f.GetVariable<UnityEngine.Color>(default(string));
			f.GetVariable<UnityEngine.Rect>(default(string));
			f.GetVariable<UnityEngine.ContactPoint>(default(string));
			f.GetVariable<UnityEngine.ContactPoint2D>(default(string));
			f.GetVariable<UnityEngine.Collision>(default(string));
			f.GetVariable<UnityEngine.Collision2D>(default(string));
			f.GetVariable<UnityEngine.RaycastHit>(default(string));
			f.GetVariable<UnityEngine.RaycastHit2D>(default(string));
			f.GetVariable<UnityEngine.Space>(default(string));
			f.GetVariable<UnityEngine.LayerMask>(default(string));
			f.GetVariable<DrawCardGenericTask.CARD_CATEGORY>(default(string));
			f.GetVariable<CardRarity>(default(string));
			f.GetVariable<CardType>(default(string));
			f.GetVariable<ChanceType>(default(string));
			f.GetVariable<CompanionType>(default(string));
			f.GetVariable<DrawCardGenericTask.CONDITION_TYPE>(default(string));
			f.GetVariable<ConditionTaskCardCompanion.CONDITION_TYPE>(default(string));
			f.GetVariable<CreatureType>(default(string));
			f.GetVariable<PendulumZoneGroup.Direction>(default(string));
			f.GetVariable<Fentera.EnvironmentalStates.EnvironmentStateFaction>(default(string));
			f.GetVariable<Fentera.EnvironmentalStates.EnvironmentStateType>(default(string));
			f.GetVariable<Equipment.EquipmentType>(default(string));
			f.GetVariable<Handedness>(default(string));
			f.GetVariable<Keyword>(default(string));
			// Last GetVariable entry, which closes the 34-line list for this method. The method
			// ends here with nothing returned, because every result above is discarded.
			f.GetVariable<WheelSpinTask.SHUFFLE_TYPE>(default(string));
		}

		/// <summary>
		/// Same pattern for IBlackboard.GetValue&lt;T&gt;, again one call per type argument with a
		/// null name. GetVariable and GetValue are separate generic methods, so each needs its own
		/// 34 closed forms. Covering one does not cover the other.
		/// </summary>
		void IBlackboard_GetValue_2() {
			// A fresh null local of the interface type, as in IBlackboard_GetVariable_1. Each
			// method declares its own f, so the three methods do not depend on each other and can
			// be edited alone.
			var f = default(NodeCanvas.Framework.IBlackboard);
			// Returns a bool that is thrown away. The explicit type argument is the whole point of
			// the line.
			f.GetValue<bool>(default(string));
			f.GetValue<float>(default(string));
			f.GetValue<int>(default(string));
			f.GetValue<UnityEngine.Vector2>(default(string));
			f.GetValue<UnityEngine.Vector3>(default(string));
			f.GetValue<UnityEngine.Vector4>(default(string));
			f.GetValue<UnityEngine.Quaternion>(default(string));
			f.GetValue<UnityEngine.Keyframe>(default(string));
			f.GetValue<UnityEngine.Bounds>(default(string));
			f.GetValue<UnityEngine.Color>(default(string));
			f.GetValue<UnityEngine.Rect>(default(string));
			f.GetValue<UnityEngine.ContactPoint>(default(string));
			f.GetValue<UnityEngine.ContactPoint2D>(default(string));
			f.GetValue<UnityEngine.Collision>(default(string));
			f.GetValue<UnityEngine.Collision2D>(default(string));
			f.GetValue<UnityEngine.RaycastHit>(default(string));
			f.GetValue<UnityEngine.RaycastHit2D>(default(string));
			f.GetValue<UnityEngine.Space>(default(string));
			f.GetValue<UnityEngine.LayerMask>(default(string));
			f.GetValue<DrawCardGenericTask.CARD_CATEGORY>(default(string));
			f.GetValue<CardRarity>(default(string));
			f.GetValue<CardType>(default(string));
			f.GetValue<ChanceType>(default(string));
			f.GetValue<CompanionType>(default(string));
			f.GetValue<DrawCardGenericTask.CONDITION_TYPE>(default(string));
			f.GetValue<ConditionTaskCardCompanion.CONDITION_TYPE>(default(string));
			f.GetValue<CreatureType>(default(string));
			f.GetValue<PendulumZoneGroup.Direction>(default(string));
			f.GetValue<Fentera.EnvironmentalStates.EnvironmentStateFaction>(default(string));
			f.GetValue<Fentera.EnvironmentalStates.EnvironmentStateType>(default(string));
			f.GetValue<Equipment.EquipmentType>(default(string));
			f.GetValue<Handedness>(default(string));
			f.GetValue<Keyword>(default(string));
			f.GetValue<WheelSpinTask.SHUFFLE_TYPE>(default(string));
		}

		/// <summary>
		/// Declared with an empty body, so it adds no generic references. Calls placed here would
		/// be compiled like those in the three methods above. Like them, they would need a null or
		/// default receiver and must not be run.
		/// </summary>
		void CustomSpoof() {
		}

		/// <summary>
		/// Each line declares a private class with no members that derives from one closed generic
		/// base. Declaring it forces that closed base type, here BBParameter&lt;bool&gt;, into the
		/// assembly without creating any object. The class gets an implicit constructor that calls
		/// the base's parameterless constructor. The base must therefore have one reachable from
		/// this class, must not be sealed, and must leave no abstract member unimplemented, or
		/// compilation fails. All twelve groups below rely on the same rules.
		/// </summary>
		private class NodeCanvas_Framework_BBParameter_Boolean : NodeCanvas.Framework.BBParameter<bool> {}
		/// <summary>
		/// Class names follow one pattern: the base's namespace and type name with dots turned into
		/// underscores, then the CLR name of the type argument. Here float becomes Single, and bool
		/// and int above became Boolean and Int32. For example, BBParameter&lt;float&gt; gives
		/// NodeCanvas_Framework_BBParameter_Single. Names only need to be unique inside AOTDummy,
		/// so the pattern is a convention the compiler does not check.
		/// </summary>
		private class NodeCanvas_Framework_BBParameter_Single : NodeCanvas.Framework.BBParameter<float> {}
		private class NodeCanvas_Framework_BBParameter_Int32 : NodeCanvas.Framework.BBParameter<int> {}
		private class NodeCanvas_Framework_BBParameter_Vector2 : NodeCanvas.Framework.BBParameter<UnityEngine.Vector2> {}
		private class NodeCanvas_Framework_BBParameter_Vector3 : NodeCanvas.Framework.BBParameter<UnityEngine.Vector3> {}
		private class NodeCanvas_Framework_BBParameter_Vector4 : NodeCanvas.Framework.BBParameter<UnityEngine.Vector4> {}
		private class NodeCanvas_Framework_BBParameter_Quaternion : NodeCanvas.Framework.BBParameter<UnityEngine.Quaternion> {}
		private class NodeCanvas_Framework_BBParameter_Keyframe : NodeCanvas.Framework.BBParameter<UnityEngine.Keyframe> {}
		private class NodeCanvas_Framework_BBParameter_Bounds : NodeCanvas.Framework.BBParameter<UnityEngine.Bounds> {}
		private class NodeCanvas_Framework_BBParameter_Color : NodeCanvas.Framework.BBParameter<UnityEngine.Color> {}
		private class NodeCanvas_Framework_BBParameter_Rect : NodeCanvas.Framework.BBParameter<UnityEngine.Rect> {}
		private class NodeCanvas_Framework_BBParameter_ContactPoint : NodeCanvas.Framework.BBParameter<UnityEngine.ContactPoint> {}
		private class NodeCanvas_Framework_BBParameter_ContactPoint2D : NodeCanvas.Framework.BBParameter<UnityEngine.ContactPoint2D> {}
		private class NodeCanvas_Framework_BBParameter_Collision : NodeCanvas.Framework.BBParameter<UnityEngine.Collision> {}
		private class NodeCanvas_Framework_BBParameter_Collision2D : NodeCanvas.Framework.BBParameter<UnityEngine.Collision2D> {}
		private class NodeCanvas_Framework_BBParameter_RaycastHit : NodeCanvas.Framework.BBParameter<UnityEngine.RaycastHit> {}
		private class NodeCanvas_Framework_BBParameter_RaycastHit2D : NodeCanvas.Framework.BBParameter<UnityEngine.RaycastHit2D> {}
		private class NodeCanvas_Framework_BBParameter_Space : NodeCanvas.Framework.BBParameter<UnityEngine.Space> {}
		private class NodeCanvas_Framework_BBParameter_LayerMask : NodeCanvas.Framework.BBParameter<UnityEngine.LayerMask> {}
		private class NodeCanvas_Framework_BBParameter_DrawCardGenericTask_CARD_CATEGORY : NodeCanvas.Framework.BBParameter<DrawCardGenericTask.CARD_CATEGORY> {}
		private class NodeCanvas_Framework_BBParameter_CardRarity : NodeCanvas.Framework.BBParameter<CardRarity> {}
		private class NodeCanvas_Framework_BBParameter_CardType : NodeCanvas.Framework.BBParameter<CardType> {}
		private class NodeCanvas_Framework_BBParameter_ChanceType : NodeCanvas.Framework.BBParameter<ChanceType> {}
		private class NodeCanvas_Framework_BBParameter_CompanionType : NodeCanvas.Framework.BBParameter<CompanionType> {}
		/// <summary>
		/// This class and the next differ only in the outer-type part of their suffix,
		/// DrawCardGenericTask versus ConditionTaskCardCompanion. That difference is what lets both
		/// closed BBParameter types be declared side by side.
		/// </summary>
		private class NodeCanvas_Framework_BBParameter_DrawCardGenericTask_CONDITION_TYPE : NodeCanvas.Framework.BBParameter<DrawCardGenericTask.CONDITION_TYPE> {}
		private class NodeCanvas_Framework_BBParameter_ConditionTaskCardCompanion_CONDITION_TYPE : NodeCanvas.Framework.BBParameter<ConditionTaskCardCompanion.CONDITION_TYPE> {}
		private class NodeCanvas_Framework_BBParameter_CreatureType : NodeCanvas.Framework.BBParameter<CreatureType> {}
		private class NodeCanvas_Framework_BBParameter_PendulumZoneGroup_Direction : NodeCanvas.Framework.BBParameter<PendulumZoneGroup.Direction> {}
		/// <summary>
		/// The suffix here leaves out the Fentera_EnvironmentalStates namespace and uses only
		/// EnvironmentStateFaction. That still works because no other entry ends in that name.
		/// Adding another type called EnvironmentStateFaction from a different namespace would call
		/// for a longer suffix in every group to avoid a name clash.
		/// </summary>
		private class NodeCanvas_Framework_BBParameter_EnvironmentStateFaction : NodeCanvas.Framework.BBParameter<Fentera.EnvironmentalStates.EnvironmentStateFaction> {}
		private class NodeCanvas_Framework_BBParameter_EnvironmentStateType : NodeCanvas.Framework.BBParameter<Fentera.EnvironmentalStates.EnvironmentStateType> {}
		private class NodeCanvas_Framework_BBParameter_Equipment_EquipmentType : NodeCanvas.Framework.BBParameter<Equipment.EquipmentType> {}
		private class NodeCanvas_Framework_BBParameter_Handedness : NodeCanvas.Framework.BBParameter<Handedness> {}
		private class NodeCanvas_Framework_BBParameter_Keyword : NodeCanvas.Framework.BBParameter<Keyword> {}
		/// <summary>
		/// Last BBParameter subclass, the 34th, matching the final entry of every other list.
		/// </summary>
		private class NodeCanvas_Framework_BBParameter_WheelSpinTask_SHUFFLE_TYPE : NodeCanvas.Framework.BBParameter<WheelSpinTask.SHUFFLE_TYPE> {}

		/// <summary>
		/// Second group: the same 34 arguments closing NodeCanvas.Framework.Variable&lt;T&gt;. Each
		/// subclass carries the same constructor and abstract-member rules noted for the
		/// BBParameter group. These classes are never instantiated, so any constructor logic in
		/// Variable&lt;T&gt; does not run because of them.
		/// </summary>
		private class NodeCanvas_Framework_Variable_Boolean : NodeCanvas.Framework.Variable<bool> {}
		private class NodeCanvas_Framework_Variable_Single : NodeCanvas.Framework.Variable<float> {}
		private class NodeCanvas_Framework_Variable_Int32 : NodeCanvas.Framework.Variable<int> {}
		private class NodeCanvas_Framework_Variable_Vector2 : NodeCanvas.Framework.Variable<UnityEngine.Vector2> {}
		private class NodeCanvas_Framework_Variable_Vector3 : NodeCanvas.Framework.Variable<UnityEngine.Vector3> {}
		private class NodeCanvas_Framework_Variable_Vector4 : NodeCanvas.Framework.Variable<UnityEngine.Vector4> {}
		private class NodeCanvas_Framework_Variable_Quaternion : NodeCanvas.Framework.Variable<UnityEngine.Quaternion> {}
		private class NodeCanvas_Framework_Variable_Keyframe : NodeCanvas.Framework.Variable<UnityEngine.Keyframe> {}
		private class NodeCanvas_Framework_Variable_Bounds : NodeCanvas.Framework.Variable<UnityEngine.Bounds> {}
		private class NodeCanvas_Framework_Variable_Color : NodeCanvas.Framework.Variable<UnityEngine.Color> {}
		private class NodeCanvas_Framework_Variable_Rect : NodeCanvas.Framework.Variable<UnityEngine.Rect> {}
		private class NodeCanvas_Framework_Variable_ContactPoint : NodeCanvas.Framework.Variable<UnityEngine.ContactPoint> {}
		private class NodeCanvas_Framework_Variable_ContactPoint2D : NodeCanvas.Framework.Variable<UnityEngine.ContactPoint2D> {}
		/// <summary>
		/// The class-type entries need the same declaration as the struct entries. A subclass of
		/// Variable&lt;UnityEngine.Collision&gt; compiles only if Variable&lt;T&gt; puts no struct
		/// constraint on T. Any constraint added later to the base would show up here first as a
		/// compile error.
		/// </summary>
		private class NodeCanvas_Framework_Variable_Collision : NodeCanvas.Framework.Variable<UnityEngine.Collision> {}
		private class NodeCanvas_Framework_Variable_Collision2D : NodeCanvas.Framework.Variable<UnityEngine.Collision2D> {}
		private class NodeCanvas_Framework_Variable_RaycastHit : NodeCanvas.Framework.Variable<UnityEngine.RaycastHit> {}
		private class NodeCanvas_Framework_Variable_RaycastHit2D : NodeCanvas.Framework.Variable<UnityEngine.RaycastHit2D> {}
		private class NodeCanvas_Framework_Variable_Space : NodeCanvas.Framework.Variable<UnityEngine.Space> {}
		private class NodeCanvas_Framework_Variable_LayerMask : NodeCanvas.Framework.Variable<UnityEngine.LayerMask> {}
		private class NodeCanvas_Framework_Variable_DrawCardGenericTask_CARD_CATEGORY : NodeCanvas.Framework.Variable<DrawCardGenericTask.CARD_CATEGORY> {}
		private class NodeCanvas_Framework_Variable_CardRarity : NodeCanvas.Framework.Variable<CardRarity> {}
		private class NodeCanvas_Framework_Variable_CardType : NodeCanvas.Framework.Variable<CardType> {}
		private class NodeCanvas_Framework_Variable_ChanceType : NodeCanvas.Framework.Variable<ChanceType> {}
		private class NodeCanvas_Framework_Variable_CompanionType : NodeCanvas.Framework.Variable<CompanionType> {}
		private class NodeCanvas_Framework_Variable_DrawCardGenericTask_CONDITION_TYPE : NodeCanvas.Framework.Variable<DrawCardGenericTask.CONDITION_TYPE> {}
		private class NodeCanvas_Framework_Variable_ConditionTaskCardCompanion_CONDITION_TYPE : NodeCanvas.Framework.Variable<ConditionTaskCardCompanion.CONDITION_TYPE> {}
		private class NodeCanvas_Framework_Variable_CreatureType : NodeCanvas.Framework.Variable<CreatureType> {}
		private class NodeCanvas_Framework_Variable_PendulumZoneGroup_Direction : NodeCanvas.Framework.Variable<PendulumZoneGroup.Direction> {}
		private class NodeCanvas_Framework_Variable_EnvironmentStateFaction : NodeCanvas.Framework.Variable<Fentera.EnvironmentalStates.EnvironmentStateFaction> {}
		private class NodeCanvas_Framework_Variable_EnvironmentStateType : NodeCanvas.Framework.Variable<Fentera.EnvironmentalStates.EnvironmentStateType> {}
		private class NodeCanvas_Framework_Variable_Equipment_EquipmentType : NodeCanvas.Framework.Variable<Equipment.EquipmentType> {}
		private class NodeCanvas_Framework_Variable_Handedness : NodeCanvas.Framework.Variable<Handedness> {}
		private class NodeCanvas_Framework_Variable_Keyword : NodeCanvas.Framework.Variable<Keyword> {}
		/// <summary>
		/// Closes the Variable group. The next group moves to the NodeCanvas.Framework.Internal
		/// namespace, which shows in both the base path and the class-name prefix.
		/// </summary>
		private class NodeCanvas_Framework_Variable_WheelSpinTask_SHUFFLE_TYPE : NodeCanvas.Framework.Variable<WheelSpinTask.SHUFFLE_TYPE> {}

		/// <summary>
		/// Third group: ReflectedAction&lt;T&gt; from NodeCanvas.Framework.Internal. The extra
		/// Internal segment shows up in the class-name prefix as
		/// NodeCanvas_Framework_Internal_ReflectedAction. The base must be reachable from this
		/// assembly, so making it internal to another assembly would break all 34 lines.
		/// </summary>
		private class NodeCanvas_Framework_Internal_ReflectedAction_Boolean : NodeCanvas.Framework.Internal.ReflectedAction<bool> {}
		private class NodeCanvas_Framework_Internal_ReflectedAction_Single : NodeCanvas.Framework.Internal.ReflectedAction<float> {}
		private class NodeCanvas_Framework_Internal_ReflectedAction_Int32 : NodeCanvas.Framework.Internal.ReflectedAction<int> {}
		private class NodeCanvas_Framework_Internal_ReflectedAction_Vector2 : NodeCanvas.Framework.Internal.ReflectedAction<UnityEngine.Vector2> {}
		private class NodeCanvas_Framework_Internal_ReflectedAction_Vector3 : NodeCanvas.Framework.Internal.ReflectedAction<UnityEngine.Vector3> {}
		private class NodeCanvas_Framework_Internal_ReflectedAction_Vector4 : NodeCanvas.Framework.Internal.ReflectedAction<UnityEngine.Vector4> {}
		private class NodeCanvas_Framework_Internal_ReflectedAction_Quaternion : NodeCanvas.Framework.Internal.ReflectedAction<UnityEngine.Quaternion> {}
		private class NodeCanvas_Framework_Internal_ReflectedAction_Keyframe : NodeCanvas.Framework.Internal.ReflectedAction<UnityEngine.Keyframe> {}
		private class NodeCanvas_Framework_Internal_ReflectedAction_Bounds : NodeCanvas.Framework.Internal.ReflectedAction<UnityEngine.Bounds> {}
		private class NodeCanvas_Framework_Internal_ReflectedAction_Color : NodeCanvas.Framework.Internal.ReflectedAction<UnityEngine.Color> {}
		private class NodeCanvas_Framework_Internal_ReflectedAction_Rect : NodeCanvas.Framework.Internal.ReflectedAction<UnityEngine.Rect> {}
		private class NodeCanvas_Framework_Internal_ReflectedAction_ContactPoint : NodeCanvas.Framework.Internal.ReflectedAction<UnityEngine.ContactPoint> {}
		private class NodeCanvas_Framework_Internal_ReflectedAction_ContactPoint2D : NodeCanvas.Framework.Internal.ReflectedAction<UnityEngine.ContactPoint2D> {}
		private class NodeCanvas_Framework_Internal_ReflectedAction_Collision : NodeCanvas.Framework.Internal.ReflectedAction<UnityEngine.Collision> {}
		private class NodeCanvas_Framework_Internal_ReflectedAction_Collision2D : NodeCanvas.Framework.Internal.ReflectedAction<UnityEngine.Collision2D> {}
		private class NodeCanvas_Framework_Internal_ReflectedAction_RaycastHit : NodeCanvas.Framework.Internal.ReflectedAction<UnityEngine.RaycastHit> {}
		private class NodeCanvas_Framework_Internal_ReflectedAction_RaycastHit2D : NodeCanvas.Framework.Internal.ReflectedAction<UnityEngine.RaycastHit2D> {}
		/// <summary>
		/// Space is a Unity type, referenced as UnityEngine.Space like the others in the Unity
		/// range. Its suffix is just Space, the same as in every other group, so entry 18 keeps the
		/// same name suffix throughout.
		/// </summary>
		private class NodeCanvas_Framework_Internal_ReflectedAction_Space : NodeCanvas.Framework.Internal.ReflectedAction<UnityEngine.Space> {}
		private class NodeCanvas_Framework_Internal_ReflectedAction_LayerMask : NodeCanvas.Framework.Internal.ReflectedAction<UnityEngine.LayerMask> {}
		private class NodeCanvas_Framework_Internal_ReflectedAction_DrawCardGenericTask_CARD_CATEGORY : NodeCanvas.Framework.Internal.ReflectedAction<DrawCardGenericTask.CARD_CATEGORY> {}
		private class NodeCanvas_Framework_Internal_ReflectedAction_CardRarity : NodeCanvas.Framework.Internal.ReflectedAction<CardRarity> {}
		private class NodeCanvas_Framework_Internal_ReflectedAction_CardType : NodeCanvas.Framework.Internal.ReflectedAction<CardType> {}
		private class NodeCanvas_Framework_Internal_ReflectedAction_ChanceType : NodeCanvas.Framework.Internal.ReflectedAction<ChanceType> {}
		private class NodeCanvas_Framework_Internal_ReflectedAction_CompanionType : NodeCanvas.Framework.Internal.ReflectedAction<CompanionType> {}
		private class NodeCanvas_Framework_Internal_ReflectedAction_DrawCardGenericTask_CONDITION_TYPE : NodeCanvas.Framework.Internal.ReflectedAction<DrawCardGenericTask.CONDITION_TYPE> {}
		private class NodeCanvas_Framework_Internal_ReflectedAction_ConditionTaskCardCompanion_CONDITION_TYPE : NodeCanvas.Framework.Internal.ReflectedAction<ConditionTaskCardCompanion.CONDITION_TYPE> {}
		private class NodeCanvas_Framework_Internal_ReflectedAction_CreatureType : NodeCanvas.Framework.Internal.ReflectedAction<CreatureType> {}
		private class NodeCanvas_Framework_Internal_ReflectedAction_PendulumZoneGroup_Direction : NodeCanvas.Framework.Internal.ReflectedAction<PendulumZoneGroup.Direction> {}
		private class NodeCanvas_Framework_Internal_ReflectedAction_EnvironmentStateFaction : NodeCanvas.Framework.Internal.ReflectedAction<Fentera.EnvironmentalStates.EnvironmentStateFaction> {}
		private class NodeCanvas_Framework_Internal_ReflectedAction_EnvironmentStateType : NodeCanvas.Framework.Internal.ReflectedAction<Fentera.EnvironmentalStates.EnvironmentStateType> {}
		private class NodeCanvas_Framework_Internal_ReflectedAction_Equipment_EquipmentType : NodeCanvas.Framework.Internal.ReflectedAction<Equipment.EquipmentType> {}
		private class NodeCanvas_Framework_Internal_ReflectedAction_Handedness : NodeCanvas.Framework.Internal.ReflectedAction<Handedness> {}
		private class NodeCanvas_Framework_Internal_ReflectedAction_Keyword : NodeCanvas.Framework.Internal.ReflectedAction<Keyword> {}
		private class NodeCanvas_Framework_Internal_ReflectedAction_WheelSpinTask_SHUFFLE_TYPE : NodeCanvas.Framework.Internal.ReflectedAction<WheelSpinTask.SHUFFLE_TYPE> {}

		/// <summary>
		/// Fourth group: ReflectedFunction&lt;T&gt;, also from NodeCanvas.Framework.Internal. It is
		/// a separate generic type from ReflectedAction&lt;T&gt;, so its closed forms need their
		/// own 34 declarations. Covering ReflectedAction&lt;int&gt; does not cover
		/// ReflectedFunction&lt;int&gt;.
		/// </summary>
		private class NodeCanvas_Framework_Internal_ReflectedFunction_Boolean : NodeCanvas.Framework.Internal.ReflectedFunction<bool> {}
		private class NodeCanvas_Framework_Internal_ReflectedFunction_Single : NodeCanvas.Framework.Internal.ReflectedFunction<float> {}
		private class NodeCanvas_Framework_Internal_ReflectedFunction_Int32 : NodeCanvas.Framework.Internal.ReflectedFunction<int> {}
		private class NodeCanvas_Framework_Internal_ReflectedFunction_Vector2 : NodeCanvas.Framework.Internal.ReflectedFunction<UnityEngine.Vector2> {}
		private class NodeCanvas_Framework_Internal_ReflectedFunction_Vector3 : NodeCanvas.Framework.Internal.ReflectedFunction<UnityEngine.Vector3> {}
		private class NodeCanvas_Framework_Internal_ReflectedFunction_Vector4 : NodeCanvas.Framework.Internal.ReflectedFunction<UnityEngine.Vector4> {}
		private class NodeCanvas_Framework_Internal_ReflectedFunction_Quaternion : NodeCanvas.Framework.Internal.ReflectedFunction<UnityEngine.Quaternion> {}
		private class NodeCanvas_Framework_Internal_ReflectedFunction_Keyframe : NodeCanvas.Framework.Internal.ReflectedFunction<UnityEngine.Keyframe> {}
		private class NodeCanvas_Framework_Internal_ReflectedFunction_Bounds : NodeCanvas.Framework.Internal.ReflectedFunction<UnityEngine.Bounds> {}
		private class NodeCanvas_Framework_Internal_ReflectedFunction_Color : NodeCanvas.Framework.Internal.ReflectedFunction<UnityEngine.Color> {}
		private class NodeCanvas_Framework_Internal_ReflectedFunction_Rect : NodeCanvas.Framework.Internal.ReflectedFunction<UnityEngine.Rect> {}
		private class NodeCanvas_Framework_Internal_ReflectedFunction_ContactPoint : NodeCanvas.Framework.Internal.ReflectedFunction<UnityEngine.ContactPoint> {}
		private class NodeCanvas_Framework_Internal_ReflectedFunction_ContactPoint2D : NodeCanvas.Framework.Internal.ReflectedFunction<UnityEngine.ContactPoint2D> {}
		private class NodeCanvas_Framework_Internal_ReflectedFunction_Collision : NodeCanvas.Framework.Internal.ReflectedFunction<UnityEngine.Collision> {}
		private class NodeCanvas_Framework_Internal_ReflectedFunction_Collision2D : NodeCanvas.Framework.Internal.ReflectedFunction<UnityEngine.Collision2D> {}
		private class NodeCanvas_Framework_Internal_ReflectedFunction_RaycastHit : NodeCanvas.Framework.Internal.ReflectedFunction<UnityEngine.RaycastHit> {}
		private class NodeCanvas_Framework_Internal_ReflectedFunction_RaycastHit2D : NodeCanvas.Framework.Internal.ReflectedFunction<UnityEngine.RaycastHit2D> {}
		private class NodeCanvas_Framework_Internal_ReflectedFunction_Space : NodeCanvas.Framework.Internal.ReflectedFunction<UnityEngine.Space> {}
		private class NodeCanvas_Framework_Internal_ReflectedFunction_LayerMask : NodeCanvas.Framework.Internal.ReflectedFunction<UnityEngine.LayerMask> {}
		private class NodeCanvas_Framework_Internal_ReflectedFunction_DrawCardGenericTask_CARD_CATEGORY : NodeCanvas.Framework.Internal.ReflectedFunction<DrawCardGenericTask.CARD_CATEGORY> {}
		private class NodeCanvas_Framework_Internal_ReflectedFunction_CardRarity : NodeCanvas.Framework.Internal.ReflectedFunction<CardRarity> {}
		private class NodeCanvas_Framework_Internal_ReflectedFunction_CardType : NodeCanvas.Framework.Internal.ReflectedFunction<CardType> {}
		private class NodeCanvas_Framework_Internal_ReflectedFunction_ChanceType : NodeCanvas.Framework.Internal.ReflectedFunction<ChanceType> {}
		private class NodeCanvas_Framework_Internal_ReflectedFunction_CompanionType : NodeCanvas.Framework.Internal.ReflectedFunction<CompanionType> {}
		private class NodeCanvas_Framework_Internal_ReflectedFunction_DrawCardGenericTask_CONDITION_TYPE : NodeCanvas.Framework.Internal.ReflectedFunction<DrawCardGenericTask.CONDITION_TYPE> {}
		private class NodeCanvas_Framework_Internal_ReflectedFunction_ConditionTaskCardCompanion_CONDITION_TYPE : NodeCanvas.Framework.Internal.ReflectedFunction<ConditionTaskCardCompanion.CONDITION_TYPE> {}
		private class NodeCanvas_Framework_Internal_ReflectedFunction_CreatureType : NodeCanvas.Framework.Internal.ReflectedFunction<CreatureType> {}
		private class NodeCanvas_Framework_Internal_ReflectedFunction_PendulumZoneGroup_Direction : NodeCanvas.Framework.Internal.ReflectedFunction<PendulumZoneGroup.Direction> {}
		private class NodeCanvas_Framework_Internal_ReflectedFunction_EnvironmentStateFaction : NodeCanvas.Framework.Internal.ReflectedFunction<Fentera.EnvironmentalStates.EnvironmentStateFaction> {}
		private class NodeCanvas_Framework_Internal_ReflectedFunction_EnvironmentStateType : NodeCanvas.Framework.Internal.ReflectedFunction<Fentera.EnvironmentalStates.EnvironmentStateType> {}
		private class NodeCanvas_Framework_Internal_ReflectedFunction_Equipment_EquipmentType : NodeCanvas.Framework.Internal.ReflectedFunction<Equipment.EquipmentType> {}
		private class NodeCanvas_Framework_Internal_ReflectedFunction_Handedness : NodeCanvas.Framework.Internal.ReflectedFunction<Handedness> {}
		private class NodeCanvas_Framework_Internal_ReflectedFunction_Keyword : NodeCanvas.Framework.Internal.ReflectedFunction<Keyword> {}
		/// <summary>
		/// Closes the ReflectedFunction group. The remaining eight groups close task types from the
		/// NodeCanvas.Tasks namespaces.
		/// </summary>
		private class NodeCanvas_Framework_Internal_ReflectedFunction_WheelSpinTask_SHUFFLE_TYPE : NodeCanvas.Framework.Internal.ReflectedFunction<WheelSpinTask.SHUFFLE_TYPE> {}

		/// <summary>
		/// Fifth group: AddElementToList&lt;T&gt; from NodeCanvas.Tasks.Actions. The prefix now
		/// reads NodeCanvas_Tasks_Actions, taken from that namespace. Since this and the next five
		/// groups share that namespace, they differ only in the base-type part of each name.
		/// </summary>
		private class NodeCanvas_Tasks_Actions_AddElementToList_Boolean : NodeCanvas.Tasks.Actions.AddElementToList<bool> {}
		private class NodeCanvas_Tasks_Actions_AddElementToList_Single : NodeCanvas.Tasks.Actions.AddElementToList<float> {}
		private class NodeCanvas_Tasks_Actions_AddElementToList_Int32 : NodeCanvas.Tasks.Actions.AddElementToList<int> {}
		private class NodeCanvas_Tasks_Actions_AddElementToList_Vector2 : NodeCanvas.Tasks.Actions.AddElementToList<UnityEngine.Vector2> {}
		private class NodeCanvas_Tasks_Actions_AddElementToList_Vector3 : NodeCanvas.Tasks.Actions.AddElementToList<UnityEngine.Vector3> {}
		private class NodeCanvas_Tasks_Actions_AddElementToList_Vector4 : NodeCanvas.Tasks.Actions.AddElementToList<UnityEngine.Vector4> {}
		private class NodeCanvas_Tasks_Actions_AddElementToList_Quaternion : NodeCanvas.Tasks.Actions.AddElementToList<UnityEngine.Quaternion> {}
		private class NodeCanvas_Tasks_Actions_AddElementToList_Keyframe : NodeCanvas.Tasks.Actions.AddElementToList<UnityEngine.Keyframe> {}
		private class NodeCanvas_Tasks_Actions_AddElementToList_Bounds : NodeCanvas.Tasks.Actions.AddElementToList<UnityEngine.Bounds> {}
		private class NodeCanvas_Tasks_Actions_AddElementToList_Color : NodeCanvas.Tasks.Actions.AddElementToList<UnityEngine.Color> {}
		private class NodeCanvas_Tasks_Actions_AddElementToList_Rect : NodeCanvas.Tasks.Actions.AddElementToList<UnityEngine.Rect> {}
		private class NodeCanvas_Tasks_Actions_AddElementToList_ContactPoint : NodeCanvas.Tasks.Actions.AddElementToList<UnityEngine.ContactPoint> {}
		private class NodeCanvas_Tasks_Actions_AddElementToList_ContactPoint2D : NodeCanvas.Tasks.Actions.AddElementToList<UnityEngine.ContactPoint2D> {}
		private class NodeCanvas_Tasks_Actions_AddElementToList_Collision : NodeCanvas.Tasks.Actions.AddElementToList<UnityEngine.Collision> {}
		private class NodeCanvas_Tasks_Actions_AddElementToList_Collision2D : NodeCanvas.Tasks.Actions.AddElementToList<UnityEngine.Collision2D> {}
		private class NodeCanvas_Tasks_Actions_AddElementToList_RaycastHit : NodeCanvas.Tasks.Actions.AddElementToList<UnityEngine.RaycastHit> {}
		private class NodeCanvas_Tasks_Actions_AddElementToList_RaycastHit2D : NodeCanvas.Tasks.Actions.AddElementToList<UnityEngine.RaycastHit2D> {}
		private class NodeCanvas_Tasks_Actions_AddElementToList_Space : NodeCanvas.Tasks.Actions.AddElementToList<UnityEngine.Space> {}
		private class NodeCanvas_Tasks_Actions_AddElementToList_LayerMask : NodeCanvas.Tasks.Actions.AddElementToList<UnityEngine.LayerMask> {}
		private class NodeCanvas_Tasks_Actions_AddElementToList_DrawCardGenericTask_CARD_CATEGORY : NodeCanvas.Tasks.Actions.AddElementToList<DrawCardGenericTask.CARD_CATEGORY> {}
		private class NodeCanvas_Tasks_Actions_AddElementToList_CardRarity : NodeCanvas.Tasks.Actions.AddElementToList<CardRarity> {}
		private class NodeCanvas_Tasks_Actions_AddElementToList_CardType : NodeCanvas.Tasks.Actions.AddElementToList<CardType> {}
		private class NodeCanvas_Tasks_Actions_AddElementToList_ChanceType : NodeCanvas.Tasks.Actions.AddElementToList<ChanceType> {}
		private class NodeCanvas_Tasks_Actions_AddElementToList_CompanionType : NodeCanvas.Tasks.Actions.AddElementToList<CompanionType> {}
		private class NodeCanvas_Tasks_Actions_AddElementToList_DrawCardGenericTask_CONDITION_TYPE : NodeCanvas.Tasks.Actions.AddElementToList<DrawCardGenericTask.CONDITION_TYPE> {}
		private class NodeCanvas_Tasks_Actions_AddElementToList_ConditionTaskCardCompanion_CONDITION_TYPE : NodeCanvas.Tasks.Actions.AddElementToList<ConditionTaskCardCompanion.CONDITION_TYPE> {}
		private class NodeCanvas_Tasks_Actions_AddElementToList_CreatureType : NodeCanvas.Tasks.Actions.AddElementToList<CreatureType> {}
		private class NodeCanvas_Tasks_Actions_AddElementToList_PendulumZoneGroup_Direction : NodeCanvas.Tasks.Actions.AddElementToList<PendulumZoneGroup.Direction> {}
		private class NodeCanvas_Tasks_Actions_AddElementToList_EnvironmentStateFaction : NodeCanvas.Tasks.Actions.AddElementToList<Fentera.EnvironmentalStates.EnvironmentStateFaction> {}
		private class NodeCanvas_Tasks_Actions_AddElementToList_EnvironmentStateType : NodeCanvas.Tasks.Actions.AddElementToList<Fentera.EnvironmentalStates.EnvironmentStateType> {}
		private class NodeCanvas_Tasks_Actions_AddElementToList_Equipment_EquipmentType : NodeCanvas.Tasks.Actions.AddElementToList<Equipment.EquipmentType> {}
		private class NodeCanvas_Tasks_Actions_AddElementToList_Handedness : NodeCanvas.Tasks.Actions.AddElementToList<Handedness> {}
		private class NodeCanvas_Tasks_Actions_AddElementToList_Keyword : NodeCanvas.Tasks.Actions.AddElementToList<Keyword> {}
		private class NodeCanvas_Tasks_Actions_AddElementToList_WheelSpinTask_SHUFFLE_TYPE : NodeCanvas.Tasks.Actions.AddElementToList<WheelSpinTask.SHUFFLE_TYPE> {}

		/// <summary>
		/// Sixth group: AddListToList&lt;T&gt;, same namespace and same 34 arguments. Each line
		/// closes a distinct generic type from the group above, so the two groups do not overlap
		/// even though their suffixes are identical.
		/// </summary>
		private class NodeCanvas_Tasks_Actions_AddListToList_Boolean : NodeCanvas.Tasks.Actions.AddListToList<bool> {}
		private class NodeCanvas_Tasks_Actions_AddListToList_Single : NodeCanvas.Tasks.Actions.AddListToList<float> {}
		private class NodeCanvas_Tasks_Actions_AddListToList_Int32 : NodeCanvas.Tasks.Actions.AddListToList<int> {}
		private class NodeCanvas_Tasks_Actions_AddListToList_Vector2 : NodeCanvas.Tasks.Actions.AddListToList<UnityEngine.Vector2> {}
		private class NodeCanvas_Tasks_Actions_AddListToList_Vector3 : NodeCanvas.Tasks.Actions.AddListToList<UnityEngine.Vector3> {}
		private class NodeCanvas_Tasks_Actions_AddListToList_Vector4 : NodeCanvas.Tasks.Actions.AddListToList<UnityEngine.Vector4> {}
		private class NodeCanvas_Tasks_Actions_AddListToList_Quaternion : NodeCanvas.Tasks.Actions.AddListToList<UnityEngine.Quaternion> {}
		private class NodeCanvas_Tasks_Actions_AddListToList_Keyframe : NodeCanvas.Tasks.Actions.AddListToList<UnityEngine.Keyframe> {}
		private class NodeCanvas_Tasks_Actions_AddListToList_Bounds : NodeCanvas.Tasks.Actions.AddListToList<UnityEngine.Bounds> {}
		private class NodeCanvas_Tasks_Actions_AddListToList_Color : NodeCanvas.Tasks.Actions.AddListToList<UnityEngine.Color> {}
		private class NodeCanvas_Tasks_Actions_AddListToList_Rect : NodeCanvas.Tasks.Actions.AddListToList<UnityEngine.Rect> {}
		private class NodeCanvas_Tasks_Actions_AddListToList_ContactPoint : NodeCanvas.Tasks.Actions.AddListToList<UnityEngine.ContactPoint> {}
		private class NodeCanvas_Tasks_Actions_AddListToList_ContactPoint2D : NodeCanvas.Tasks.Actions.AddListToList<UnityEngine.ContactPoint2D> {}
		private class NodeCanvas_Tasks_Actions_AddListToList_Collision : NodeCanvas.Tasks.Actions.AddListToList<UnityEngine.Collision> {}
		private class NodeCanvas_Tasks_Actions_AddListToList_Collision2D : NodeCanvas.Tasks.Actions.AddListToList<UnityEngine.Collision2D> {}
		private class NodeCanvas_Tasks_Actions_AddListToList_RaycastHit : NodeCanvas.Tasks.Actions.AddListToList<UnityEngine.RaycastHit> {}
		private class NodeCanvas_Tasks_Actions_AddListToList_RaycastHit2D : NodeCanvas.Tasks.Actions.AddListToList<UnityEngine.RaycastHit2D> {}
		private class NodeCanvas_Tasks_Actions_AddListToList_Space : NodeCanvas.Tasks.Actions.AddListToList<UnityEngine.Space> {}
		private class NodeCanvas_Tasks_Actions_AddListToList_LayerMask : NodeCanvas.Tasks.Actions.AddListToList<UnityEngine.LayerMask> {}
		private class NodeCanvas_Tasks_Actions_AddListToList_DrawCardGenericTask_CARD_CATEGORY : NodeCanvas.Tasks.Actions.AddListToList<DrawCardGenericTask.CARD_CATEGORY> {}
		private class NodeCanvas_Tasks_Actions_AddListToList_CardRarity : NodeCanvas.Tasks.Actions.AddListToList<CardRarity> {}
		private class NodeCanvas_Tasks_Actions_AddListToList_CardType : NodeCanvas.Tasks.Actions.AddListToList<CardType> {}
		private class NodeCanvas_Tasks_Actions_AddListToList_ChanceType : NodeCanvas.Tasks.Actions.AddListToList<ChanceType> {}
		private class NodeCanvas_Tasks_Actions_AddListToList_CompanionType : NodeCanvas.Tasks.Actions.AddListToList<CompanionType> {}
		private class NodeCanvas_Tasks_Actions_AddListToList_DrawCardGenericTask_CONDITION_TYPE : NodeCanvas.Tasks.Actions.AddListToList<DrawCardGenericTask.CONDITION_TYPE> {}
		private class NodeCanvas_Tasks_Actions_AddListToList_ConditionTaskCardCompanion_CONDITION_TYPE : NodeCanvas.Tasks.Actions.AddListToList<ConditionTaskCardCompanion.CONDITION_TYPE> {}
		private class NodeCanvas_Tasks_Actions_AddListToList_CreatureType : NodeCanvas.Tasks.Actions.AddListToList<CreatureType> {}
		private class NodeCanvas_Tasks_Actions_AddListToList_PendulumZoneGroup_Direction : NodeCanvas.Tasks.Actions.AddListToList<PendulumZoneGroup.Direction> {}
		private class NodeCanvas_Tasks_Actions_AddListToList_EnvironmentStateFaction : NodeCanvas.Tasks.Actions.AddListToList<Fentera.EnvironmentalStates.EnvironmentStateFaction> {}
		private class NodeCanvas_Tasks_Actions_AddListToList_EnvironmentStateType : NodeCanvas.Tasks.Actions.AddListToList<Fentera.EnvironmentalStates.EnvironmentStateType> {}
		private class NodeCanvas_Tasks_Actions_AddListToList_Equipment_EquipmentType : NodeCanvas.Tasks.Actions.AddListToList<Equipment.EquipmentType> {}
		private class NodeCanvas_Tasks_Actions_AddListToList_Handedness : NodeCanvas.Tasks.Actions.AddListToList<Handedness> {}
		private class NodeCanvas_Tasks_Actions_AddListToList_Keyword : NodeCanvas.Tasks.Actions.AddListToList<Keyword> {}
		/// <summary>
		/// Closes the AddListToList group with the same final entry as every other list.
		/// </summary>
		private class NodeCanvas_Tasks_Actions_AddListToList_WheelSpinTask_SHUFFLE_TYPE : NodeCanvas.Tasks.Actions.AddListToList<WheelSpinTask.SHUFFLE_TYPE> {}

		/// <summary>
		/// Seventh group: PickListElement&lt;T&gt;. As in every group, the subclasses have no
		/// bodies, so nothing here overrides or adds behavior. They only name the closed base
		/// types.
		/// </summary>
		private class NodeCanvas_Tasks_Actions_PickListElement_Boolean : NodeCanvas.Tasks.Actions.PickListElement<bool> {}
		private class NodeCanvas_Tasks_Actions_PickListElement_Single : NodeCanvas.Tasks.Actions.PickListElement<float> {}
		private class NodeCanvas_Tasks_Actions_PickListElement_Int32 : NodeCanvas.Tasks.Actions.PickListElement<int> {}
		private class NodeCanvas_Tasks_Actions_PickListElement_Vector2 : NodeCanvas.Tasks.Actions.PickListElement<UnityEngine.Vector2> {}
		private class NodeCanvas_Tasks_Actions_PickListElement_Vector3 : NodeCanvas.Tasks.Actions.PickListElement<UnityEngine.Vector3> {}
		private class NodeCanvas_Tasks_Actions_PickListElement_Vector4 : NodeCanvas.Tasks.Actions.PickListElement<UnityEngine.Vector4> {}
		private class NodeCanvas_Tasks_Actions_PickListElement_Quaternion : NodeCanvas.Tasks.Actions.PickListElement<UnityEngine.Quaternion> {}
		private class NodeCanvas_Tasks_Actions_PickListElement_Keyframe : NodeCanvas.Tasks.Actions.PickListElement<UnityEngine.Keyframe> {}
		private class NodeCanvas_Tasks_Actions_PickListElement_Bounds : NodeCanvas.Tasks.Actions.PickListElement<UnityEngine.Bounds> {}
		private class NodeCanvas_Tasks_Actions_PickListElement_Color : NodeCanvas.Tasks.Actions.PickListElement<UnityEngine.Color> {}
		private class NodeCanvas_Tasks_Actions_PickListElement_Rect : NodeCanvas.Tasks.Actions.PickListElement<UnityEngine.Rect> {}
		private class NodeCanvas_Tasks_Actions_PickListElement_ContactPoint : NodeCanvas.Tasks.Actions.PickListElement<UnityEngine.ContactPoint> {}
		private class NodeCanvas_Tasks_Actions_PickListElement_ContactPoint2D : NodeCanvas.Tasks.Actions.PickListElement<UnityEngine.ContactPoint2D> {}
		private class NodeCanvas_Tasks_Actions_PickListElement_Collision : NodeCanvas.Tasks.Actions.PickListElement<UnityEngine.Collision> {}
		private class NodeCanvas_Tasks_Actions_PickListElement_Collision2D : NodeCanvas.Tasks.Actions.PickListElement<UnityEngine.Collision2D> {}
		private class NodeCanvas_Tasks_Actions_PickListElement_RaycastHit : NodeCanvas.Tasks.Actions.PickListElement<UnityEngine.RaycastHit> {}
		private class NodeCanvas_Tasks_Actions_PickListElement_RaycastHit2D : NodeCanvas.Tasks.Actions.PickListElement<UnityEngine.RaycastHit2D> {}
		private class NodeCanvas_Tasks_Actions_PickListElement_Space : NodeCanvas.Tasks.Actions.PickListElement<UnityEngine.Space> {}
		private class NodeCanvas_Tasks_Actions_PickListElement_LayerMask : NodeCanvas.Tasks.Actions.PickListElement<UnityEngine.LayerMask> {}
		private class NodeCanvas_Tasks_Actions_PickListElement_DrawCardGenericTask_CARD_CATEGORY : NodeCanvas.Tasks.Actions.PickListElement<DrawCardGenericTask.CARD_CATEGORY> {}
		private class NodeCanvas_Tasks_Actions_PickListElement_CardRarity : NodeCanvas.Tasks.Actions.PickListElement<CardRarity> {}
		private class NodeCanvas_Tasks_Actions_PickListElement_CardType : NodeCanvas.Tasks.Actions.PickListElement<CardType> {}
		private class NodeCanvas_Tasks_Actions_PickListElement_ChanceType : NodeCanvas.Tasks.Actions.PickListElement<ChanceType> {}
		private class NodeCanvas_Tasks_Actions_PickListElement_CompanionType : NodeCanvas.Tasks.Actions.PickListElement<CompanionType> {}
		private class NodeCanvas_Tasks_Actions_PickListElement_DrawCardGenericTask_CONDITION_TYPE : NodeCanvas.Tasks.Actions.PickListElement<DrawCardGenericTask.CONDITION_TYPE> {}
		private class NodeCanvas_Tasks_Actions_PickListElement_ConditionTaskCardCompanion_CONDITION_TYPE : NodeCanvas.Tasks.Actions.PickListElement<ConditionTaskCardCompanion.CONDITION_TYPE> {}
		private class NodeCanvas_Tasks_Actions_PickListElement_CreatureType : NodeCanvas.Tasks.Actions.PickListElement<CreatureType> {}
		/// <summary>
		/// Suffix PendulumZoneGroup_Direction keeps the outer type for the nested Direction type. A
		/// future type whose nested type is also called Direction would then get a different suffix
		/// and not clash.
		/// </summary>
		private class NodeCanvas_Tasks_Actions_PickListElement_PendulumZoneGroup_Direction : NodeCanvas.Tasks.Actions.PickListElement<PendulumZoneGroup.Direction> {}
		private class NodeCanvas_Tasks_Actions_PickListElement_EnvironmentStateFaction : NodeCanvas.Tasks.Actions.PickListElement<Fentera.EnvironmentalStates.EnvironmentStateFaction> {}
		private class NodeCanvas_Tasks_Actions_PickListElement_EnvironmentStateType : NodeCanvas.Tasks.Actions.PickListElement<Fentera.EnvironmentalStates.EnvironmentStateType> {}
		private class NodeCanvas_Tasks_Actions_PickListElement_Equipment_EquipmentType : NodeCanvas.Tasks.Actions.PickListElement<Equipment.EquipmentType> {}
		private class NodeCanvas_Tasks_Actions_PickListElement_Handedness : NodeCanvas.Tasks.Actions.PickListElement<Handedness> {}
		private class NodeCanvas_Tasks_Actions_PickListElement_Keyword : NodeCanvas.Tasks.Actions.PickListElement<Keyword> {}
		private class NodeCanvas_Tasks_Actions_PickListElement_WheelSpinTask_SHUFFLE_TYPE : NodeCanvas.Tasks.Actions.PickListElement<WheelSpinTask.SHUFFLE_TYPE> {}

		/// <summary>
		/// Eighth group: PickRandomListElement&lt;T&gt;, a separate generic base from
		/// PickListElement&lt;T&gt; with its own 34 closed forms.
		/// </summary>
		private class NodeCanvas_Tasks_Actions_PickRandomListElement_Boolean : NodeCanvas.Tasks.Actions.PickRandomListElement<bool> {}
		private class NodeCanvas_Tasks_Actions_PickRandomListElement_Single : NodeCanvas.Tasks.Actions.PickRandomListElement<float> {}
		private class NodeCanvas_Tasks_Actions_PickRandomListElement_Int32 : NodeCanvas.Tasks.Actions.PickRandomListElement<int> {}
		private class NodeCanvas_Tasks_Actions_PickRandomListElement_Vector2 : NodeCanvas.Tasks.Actions.PickRandomListElement<UnityEngine.Vector2> {}
		private class NodeCanvas_Tasks_Actions_PickRandomListElement_Vector3 : NodeCanvas.Tasks.Actions.PickRandomListElement<UnityEngine.Vector3> {}
		private class NodeCanvas_Tasks_Actions_PickRandomListElement_Vector4 : NodeCanvas.Tasks.Actions.PickRandomListElement<UnityEngine.Vector4> {}
		private class NodeCanvas_Tasks_Actions_PickRandomListElement_Quaternion : NodeCanvas.Tasks.Actions.PickRandomListElement<UnityEngine.Quaternion> {}
		private class NodeCanvas_Tasks_Actions_PickRandomListElement_Keyframe : NodeCanvas.Tasks.Actions.PickRandomListElement<UnityEngine.Keyframe> {}
		private class NodeCanvas_Tasks_Actions_PickRandomListElement_Bounds : NodeCanvas.Tasks.Actions.PickRandomListElement<UnityEngine.Bounds> {}
		private class NodeCanvas_Tasks_Actions_PickRandomListElement_Color : NodeCanvas.Tasks.Actions.PickRandomListElement<UnityEngine.Color> {}
		private class NodeCanvas_Tasks_Actions_PickRandomListElement_Rect : NodeCanvas.Tasks.Actions.PickRandomListElement<UnityEngine.Rect> {}
		private class NodeCanvas_Tasks_Actions_PickRandomListElement_ContactPoint : NodeCanvas.Tasks.Actions.PickRandomListElement<UnityEngine.ContactPoint> {}
		private class NodeCanvas_Tasks_Actions_PickRandomListElement_ContactPoint2D : NodeCanvas.Tasks.Actions.PickRandomListElement<UnityEngine.ContactPoint2D> {}
		private class NodeCanvas_Tasks_Actions_PickRandomListElement_Collision : NodeCanvas.Tasks.Actions.PickRandomListElement<UnityEngine.Collision> {}
		private class NodeCanvas_Tasks_Actions_PickRandomListElement_Collision2D : NodeCanvas.Tasks.Actions.PickRandomListElement<UnityEngine.Collision2D> {}
		private class NodeCanvas_Tasks_Actions_PickRandomListElement_RaycastHit : NodeCanvas.Tasks.Actions.PickRandomListElement<UnityEngine.RaycastHit> {}
		private class NodeCanvas_Tasks_Actions_PickRandomListElement_RaycastHit2D : NodeCanvas.Tasks.Actions.PickRandomListElement<UnityEngine.RaycastHit2D> {}
		private class NodeCanvas_Tasks_Actions_PickRandomListElement_Space : NodeCanvas.Tasks.Actions.PickRandomListElement<UnityEngine.Space> {}
		private class NodeCanvas_Tasks_Actions_PickRandomListElement_LayerMask : NodeCanvas.Tasks.Actions.PickRandomListElement<UnityEngine.LayerMask> {}
		private class NodeCanvas_Tasks_Actions_PickRandomListElement_DrawCardGenericTask_CARD_CATEGORY : NodeCanvas.Tasks.Actions.PickRandomListElement<DrawCardGenericTask.CARD_CATEGORY> {}
		private class NodeCanvas_Tasks_Actions_PickRandomListElement_CardRarity : NodeCanvas.Tasks.Actions.PickRandomListElement<CardRarity> {}
		private class NodeCanvas_Tasks_Actions_PickRandomListElement_CardType : NodeCanvas.Tasks.Actions.PickRandomListElement<CardType> {}
		private class NodeCanvas_Tasks_Actions_PickRandomListElement_ChanceType : NodeCanvas.Tasks.Actions.PickRandomListElement<ChanceType> {}
		private class NodeCanvas_Tasks_Actions_PickRandomListElement_CompanionType : NodeCanvas.Tasks.Actions.PickRandomListElement<CompanionType> {}
		private class NodeCanvas_Tasks_Actions_PickRandomListElement_DrawCardGenericTask_CONDITION_TYPE : NodeCanvas.Tasks.Actions.PickRandomListElement<DrawCardGenericTask.CONDITION_TYPE> {}
		private class NodeCanvas_Tasks_Actions_PickRandomListElement_ConditionTaskCardCompanion_CONDITION_TYPE : NodeCanvas.Tasks.Actions.PickRandomListElement<ConditionTaskCardCompanion.CONDITION_TYPE> {}
		private class NodeCanvas_Tasks_Actions_PickRandomListElement_CreatureType : NodeCanvas.Tasks.Actions.PickRandomListElement<CreatureType> {}
		private class NodeCanvas_Tasks_Actions_PickRandomListElement_PendulumZoneGroup_Direction : NodeCanvas.Tasks.Actions.PickRandomListElement<PendulumZoneGroup.Direction> {}
		private class NodeCanvas_Tasks_Actions_PickRandomListElement_EnvironmentStateFaction : NodeCanvas.Tasks.Actions.PickRandomListElement<Fentera.EnvironmentalStates.EnvironmentStateFaction> {}
		private class NodeCanvas_Tasks_Actions_PickRandomListElement_EnvironmentStateType : NodeCanvas.Tasks.Actions.PickRandomListElement<Fentera.EnvironmentalStates.EnvironmentStateType> {}
		private class NodeCanvas_Tasks_Actions_PickRandomListElement_Equipment_EquipmentType : NodeCanvas.Tasks.Actions.PickRandomListElement<Equipment.EquipmentType> {}
		private class NodeCanvas_Tasks_Actions_PickRandomListElement_Handedness : NodeCanvas.Tasks.Actions.PickRandomListElement<Handedness> {}
		private class NodeCanvas_Tasks_Actions_PickRandomListElement_Keyword : NodeCanvas.Tasks.Actions.PickRandomListElement<Keyword> {}
		/// <summary>
		/// Closes PickRandomListElement, the 34th line of this group.
		/// </summary>
		private class NodeCanvas_Tasks_Actions_PickRandomListElement_WheelSpinTask_SHUFFLE_TYPE : NodeCanvas.Tasks.Actions.PickRandomListElement<WheelSpinTask.SHUFFLE_TYPE> {}

		/// <summary>
		/// Ninth group: RemoveElementFromList&lt;T&gt;, again under NodeCanvas.Tasks.Actions and
		/// listing the same type arguments in the same order.
		/// </summary>
		private class NodeCanvas_Tasks_Actions_RemoveElementFromList_Boolean : NodeCanvas.Tasks.Actions.RemoveElementFromList<bool> {}
		private class NodeCanvas_Tasks_Actions_RemoveElementFromList_Single : NodeCanvas.Tasks.Actions.RemoveElementFromList<float> {}
		private class NodeCanvas_Tasks_Actions_RemoveElementFromList_Int32 : NodeCanvas.Tasks.Actions.RemoveElementFromList<int> {}
		private class NodeCanvas_Tasks_Actions_RemoveElementFromList_Vector2 : NodeCanvas.Tasks.Actions.RemoveElementFromList<UnityEngine.Vector2> {}
		private class NodeCanvas_Tasks_Actions_RemoveElementFromList_Vector3 : NodeCanvas.Tasks.Actions.RemoveElementFromList<UnityEngine.Vector3> {}
		private class NodeCanvas_Tasks_Actions_RemoveElementFromList_Vector4 : NodeCanvas.Tasks.Actions.RemoveElementFromList<UnityEngine.Vector4> {}
		private class NodeCanvas_Tasks_Actions_RemoveElementFromList_Quaternion : NodeCanvas.Tasks.Actions.RemoveElementFromList<UnityEngine.Quaternion> {}
		private class NodeCanvas_Tasks_Actions_RemoveElementFromList_Keyframe : NodeCanvas.Tasks.Actions.RemoveElementFromList<UnityEngine.Keyframe> {}
		private class NodeCanvas_Tasks_Actions_RemoveElementFromList_Bounds : NodeCanvas.Tasks.Actions.RemoveElementFromList<UnityEngine.Bounds> {}
		private class NodeCanvas_Tasks_Actions_RemoveElementFromList_Color : NodeCanvas.Tasks.Actions.RemoveElementFromList<UnityEngine.Color> {}
		private class NodeCanvas_Tasks_Actions_RemoveElementFromList_Rect : NodeCanvas.Tasks.Actions.RemoveElementFromList<UnityEngine.Rect> {}
		private class NodeCanvas_Tasks_Actions_RemoveElementFromList_ContactPoint : NodeCanvas.Tasks.Actions.RemoveElementFromList<UnityEngine.ContactPoint> {}
		private class NodeCanvas_Tasks_Actions_RemoveElementFromList_ContactPoint2D : NodeCanvas.Tasks.Actions.RemoveElementFromList<UnityEngine.ContactPoint2D> {}
		private class NodeCanvas_Tasks_Actions_RemoveElementFromList_Collision : NodeCanvas.Tasks.Actions.RemoveElementFromList<UnityEngine.Collision> {}
		private class NodeCanvas_Tasks_Actions_RemoveElementFromList_Collision2D : NodeCanvas.Tasks.Actions.RemoveElementFromList<UnityEngine.Collision2D> {}
		private class NodeCanvas_Tasks_Actions_RemoveElementFromList_RaycastHit : NodeCanvas.Tasks.Actions.RemoveElementFromList<UnityEngine.RaycastHit> {}
		private class NodeCanvas_Tasks_Actions_RemoveElementFromList_RaycastHit2D : NodeCanvas.Tasks.Actions.RemoveElementFromList<UnityEngine.RaycastHit2D> {}
		private class NodeCanvas_Tasks_Actions_RemoveElementFromList_Space : NodeCanvas.Tasks.Actions.RemoveElementFromList<UnityEngine.Space> {}
		private class NodeCanvas_Tasks_Actions_RemoveElementFromList_LayerMask : NodeCanvas.Tasks.Actions.RemoveElementFromList<UnityEngine.LayerMask> {}
		private class NodeCanvas_Tasks_Actions_RemoveElementFromList_DrawCardGenericTask_CARD_CATEGORY : NodeCanvas.Tasks.Actions.RemoveElementFromList<DrawCardGenericTask.CARD_CATEGORY> {}
		private class NodeCanvas_Tasks_Actions_RemoveElementFromList_CardRarity : NodeCanvas.Tasks.Actions.RemoveElementFromList<CardRarity> {}
		private class NodeCanvas_Tasks_Actions_RemoveElementFromList_CardType : NodeCanvas.Tasks.Actions.RemoveElementFromList<CardType> {}
		private class NodeCanvas_Tasks_Actions_RemoveElementFromList_ChanceType : NodeCanvas.Tasks.Actions.RemoveElementFromList<ChanceType> {}
		private class NodeCanvas_Tasks_Actions_RemoveElementFromList_CompanionType : NodeCanvas.Tasks.Actions.RemoveElementFromList<CompanionType> {}
		private class NodeCanvas_Tasks_Actions_RemoveElementFromList_DrawCardGenericTask_CONDITION_TYPE : NodeCanvas.Tasks.Actions.RemoveElementFromList<DrawCardGenericTask.CONDITION_TYPE> {}
		private class NodeCanvas_Tasks_Actions_RemoveElementFromList_ConditionTaskCardCompanion_CONDITION_TYPE : NodeCanvas.Tasks.Actions.RemoveElementFromList<ConditionTaskCardCompanion.CONDITION_TYPE> {}
		private class NodeCanvas_Tasks_Actions_RemoveElementFromList_CreatureType : NodeCanvas.Tasks.Actions.RemoveElementFromList<CreatureType> {}
		private class NodeCanvas_Tasks_Actions_RemoveElementFromList_PendulumZoneGroup_Direction : NodeCanvas.Tasks.Actions.RemoveElementFromList<PendulumZoneGroup.Direction> {}
		private class NodeCanvas_Tasks_Actions_RemoveElementFromList_EnvironmentStateFaction : NodeCanvas.Tasks.Actions.RemoveElementFromList<Fentera.EnvironmentalStates.EnvironmentStateFaction> {}
		private class NodeCanvas_Tasks_Actions_RemoveElementFromList_EnvironmentStateType : NodeCanvas.Tasks.Actions.RemoveElementFromList<Fentera.EnvironmentalStates.EnvironmentStateType> {}
		private class NodeCanvas_Tasks_Actions_RemoveElementFromList_Equipment_EquipmentType : NodeCanvas.Tasks.Actions.RemoveElementFromList<Equipment.EquipmentType> {}
		private class NodeCanvas_Tasks_Actions_RemoveElementFromList_Handedness : NodeCanvas.Tasks.Actions.RemoveElementFromList<Handedness> {}
		private class NodeCanvas_Tasks_Actions_RemoveElementFromList_Keyword : NodeCanvas.Tasks.Actions.RemoveElementFromList<Keyword> {}
		/// <summary>
		/// Closes RemoveElementFromList.
		/// </summary>
		private class NodeCanvas_Tasks_Actions_RemoveElementFromList_WheelSpinTask_SHUFFLE_TYPE : NodeCanvas.Tasks.Actions.RemoveElementFromList<WheelSpinTask.SHUFFLE_TYPE> {}

		/// <summary>
		/// Tenth group: SetVariable&lt;T&gt;, the last group from NodeCanvas.Tasks.Actions. After
		/// this group the prefix changes to NodeCanvas_Tasks_Conditions.
		/// </summary>
		private class NodeCanvas_Tasks_Actions_SetVariable_Boolean : NodeCanvas.Tasks.Actions.SetVariable<bool> {}
		private class NodeCanvas_Tasks_Actions_SetVariable_Single : NodeCanvas.Tasks.Actions.SetVariable<float> {}
		private class NodeCanvas_Tasks_Actions_SetVariable_Int32 : NodeCanvas.Tasks.Actions.SetVariable<int> {}
		private class NodeCanvas_Tasks_Actions_SetVariable_Vector2 : NodeCanvas.Tasks.Actions.SetVariable<UnityEngine.Vector2> {}
		private class NodeCanvas_Tasks_Actions_SetVariable_Vector3 : NodeCanvas.Tasks.Actions.SetVariable<UnityEngine.Vector3> {}
		private class NodeCanvas_Tasks_Actions_SetVariable_Vector4 : NodeCanvas.Tasks.Actions.SetVariable<UnityEngine.Vector4> {}
		private class NodeCanvas_Tasks_Actions_SetVariable_Quaternion : NodeCanvas.Tasks.Actions.SetVariable<UnityEngine.Quaternion> {}
		private class NodeCanvas_Tasks_Actions_SetVariable_Keyframe : NodeCanvas.Tasks.Actions.SetVariable<UnityEngine.Keyframe> {}
		private class NodeCanvas_Tasks_Actions_SetVariable_Bounds : NodeCanvas.Tasks.Actions.SetVariable<UnityEngine.Bounds> {}
		private class NodeCanvas_Tasks_Actions_SetVariable_Color : NodeCanvas.Tasks.Actions.SetVariable<UnityEngine.Color> {}
		private class NodeCanvas_Tasks_Actions_SetVariable_Rect : NodeCanvas.Tasks.Actions.SetVariable<UnityEngine.Rect> {}
		private class NodeCanvas_Tasks_Actions_SetVariable_ContactPoint : NodeCanvas.Tasks.Actions.SetVariable<UnityEngine.ContactPoint> {}
		private class NodeCanvas_Tasks_Actions_SetVariable_ContactPoint2D : NodeCanvas.Tasks.Actions.SetVariable<UnityEngine.ContactPoint2D> {}
		private class NodeCanvas_Tasks_Actions_SetVariable_Collision : NodeCanvas.Tasks.Actions.SetVariable<UnityEngine.Collision> {}
		private class NodeCanvas_Tasks_Actions_SetVariable_Collision2D : NodeCanvas.Tasks.Actions.SetVariable<UnityEngine.Collision2D> {}
		private class NodeCanvas_Tasks_Actions_SetVariable_RaycastHit : NodeCanvas.Tasks.Actions.SetVariable<UnityEngine.RaycastHit> {}
		private class NodeCanvas_Tasks_Actions_SetVariable_RaycastHit2D : NodeCanvas.Tasks.Actions.SetVariable<UnityEngine.RaycastHit2D> {}
		private class NodeCanvas_Tasks_Actions_SetVariable_Space : NodeCanvas.Tasks.Actions.SetVariable<UnityEngine.Space> {}
		private class NodeCanvas_Tasks_Actions_SetVariable_LayerMask : NodeCanvas.Tasks.Actions.SetVariable<UnityEngine.LayerMask> {}
		private class NodeCanvas_Tasks_Actions_SetVariable_DrawCardGenericTask_CARD_CATEGORY : NodeCanvas.Tasks.Actions.SetVariable<DrawCardGenericTask.CARD_CATEGORY> {}
		private class NodeCanvas_Tasks_Actions_SetVariable_CardRarity : NodeCanvas.Tasks.Actions.SetVariable<CardRarity> {}
		private class NodeCanvas_Tasks_Actions_SetVariable_CardType : NodeCanvas.Tasks.Actions.SetVariable<CardType> {}
		private class NodeCanvas_Tasks_Actions_SetVariable_ChanceType : NodeCanvas.Tasks.Actions.SetVariable<ChanceType> {}
		private class NodeCanvas_Tasks_Actions_SetVariable_CompanionType : NodeCanvas.Tasks.Actions.SetVariable<CompanionType> {}
		private class NodeCanvas_Tasks_Actions_SetVariable_DrawCardGenericTask_CONDITION_TYPE : NodeCanvas.Tasks.Actions.SetVariable<DrawCardGenericTask.CONDITION_TYPE> {}
		/// <summary>
		/// ConditionTaskCardCompanion.CONDITION_TYPE entry. As elsewhere, the qualifier is what
		/// keeps this class distinct from the DrawCardGenericTask version on the line above.
		/// </summary>
		private class NodeCanvas_Tasks_Actions_SetVariable_ConditionTaskCardCompanion_CONDITION_TYPE : NodeCanvas.Tasks.Actions.SetVariable<ConditionTaskCardCompanion.CONDITION_TYPE> {}
		private class NodeCanvas_Tasks_Actions_SetVariable_CreatureType : NodeCanvas.Tasks.Actions.SetVariable<CreatureType> {}
		private class NodeCanvas_Tasks_Actions_SetVariable_PendulumZoneGroup_Direction : NodeCanvas.Tasks.Actions.SetVariable<PendulumZoneGroup.Direction> {}
		private class NodeCanvas_Tasks_Actions_SetVariable_EnvironmentStateFaction : NodeCanvas.Tasks.Actions.SetVariable<Fentera.EnvironmentalStates.EnvironmentStateFaction> {}
		private class NodeCanvas_Tasks_Actions_SetVariable_EnvironmentStateType : NodeCanvas.Tasks.Actions.SetVariable<Fentera.EnvironmentalStates.EnvironmentStateType> {}
		private class NodeCanvas_Tasks_Actions_SetVariable_Equipment_EquipmentType : NodeCanvas.Tasks.Actions.SetVariable<Equipment.EquipmentType> {}
		private class NodeCanvas_Tasks_Actions_SetVariable_Handedness : NodeCanvas.Tasks.Actions.SetVariable<Handedness> {}
		private class NodeCanvas_Tasks_Actions_SetVariable_Keyword : NodeCanvas.Tasks.Actions.SetVariable<Keyword> {}
		private class NodeCanvas_Tasks_Actions_SetVariable_WheelSpinTask_SHUFFLE_TYPE : NodeCanvas.Tasks.Actions.SetVariable<WheelSpinTask.SHUFFLE_TYPE> {}

		/// <summary>
		/// Eleventh group: CheckVariable&lt;T&gt; from NodeCanvas.Tasks.Conditions. The different
		/// namespace changes only the prefix. The suffixes and their order match every earlier
		/// group.
		/// </summary>
		private class NodeCanvas_Tasks_Conditions_CheckVariable_Boolean : NodeCanvas.Tasks.Conditions.CheckVariable<bool> {}
		private class NodeCanvas_Tasks_Conditions_CheckVariable_Single : NodeCanvas.Tasks.Conditions.CheckVariable<float> {}
		private class NodeCanvas_Tasks_Conditions_CheckVariable_Int32 : NodeCanvas.Tasks.Conditions.CheckVariable<int> {}
		private class NodeCanvas_Tasks_Conditions_CheckVariable_Vector2 : NodeCanvas.Tasks.Conditions.CheckVariable<UnityEngine.Vector2> {}
		private class NodeCanvas_Tasks_Conditions_CheckVariable_Vector3 : NodeCanvas.Tasks.Conditions.CheckVariable<UnityEngine.Vector3> {}
		private class NodeCanvas_Tasks_Conditions_CheckVariable_Vector4 : NodeCanvas.Tasks.Conditions.CheckVariable<UnityEngine.Vector4> {}
		private class NodeCanvas_Tasks_Conditions_CheckVariable_Quaternion : NodeCanvas.Tasks.Conditions.CheckVariable<UnityEngine.Quaternion> {}
		private class NodeCanvas_Tasks_Conditions_CheckVariable_Keyframe : NodeCanvas.Tasks.Conditions.CheckVariable<UnityEngine.Keyframe> {}
		private class NodeCanvas_Tasks_Conditions_CheckVariable_Bounds : NodeCanvas.Tasks.Conditions.CheckVariable<UnityEngine.Bounds> {}
		private class NodeCanvas_Tasks_Conditions_CheckVariable_Color : NodeCanvas.Tasks.Conditions.CheckVariable<UnityEngine.Color> {}
		private class NodeCanvas_Tasks_Conditions_CheckVariable_Rect : NodeCanvas.Tasks.Conditions.CheckVariable<UnityEngine.Rect> {}
		private class NodeCanvas_Tasks_Conditions_CheckVariable_ContactPoint : NodeCanvas.Tasks.Conditions.CheckVariable<UnityEngine.ContactPoint> {}
		private class NodeCanvas_Tasks_Conditions_CheckVariable_ContactPoint2D : NodeCanvas.Tasks.Conditions.CheckVariable<UnityEngine.ContactPoint2D> {}
		private class NodeCanvas_Tasks_Conditions_CheckVariable_Collision : NodeCanvas.Tasks.Conditions.CheckVariable<UnityEngine.Collision> {}
		private class NodeCanvas_Tasks_Conditions_CheckVariable_Collision2D : NodeCanvas.Tasks.Conditions.CheckVariable<UnityEngine.Collision2D> {}
		private class NodeCanvas_Tasks_Conditions_CheckVariable_RaycastHit : NodeCanvas.Tasks.Conditions.CheckVariable<UnityEngine.RaycastHit> {}
		private class NodeCanvas_Tasks_Conditions_CheckVariable_RaycastHit2D : NodeCanvas.Tasks.Conditions.CheckVariable<UnityEngine.RaycastHit2D> {}
		private class NodeCanvas_Tasks_Conditions_CheckVariable_Space : NodeCanvas.Tasks.Conditions.CheckVariable<UnityEngine.Space> {}
		private class NodeCanvas_Tasks_Conditions_CheckVariable_LayerMask : NodeCanvas.Tasks.Conditions.CheckVariable<UnityEngine.LayerMask> {}
		private class NodeCanvas_Tasks_Conditions_CheckVariable_DrawCardGenericTask_CARD_CATEGORY : NodeCanvas.Tasks.Conditions.CheckVariable<DrawCardGenericTask.CARD_CATEGORY> {}
		private class NodeCanvas_Tasks_Conditions_CheckVariable_CardRarity : NodeCanvas.Tasks.Conditions.CheckVariable<CardRarity> {}
		private class NodeCanvas_Tasks_Conditions_CheckVariable_CardType : NodeCanvas.Tasks.Conditions.CheckVariable<CardType> {}
		private class NodeCanvas_Tasks_Conditions_CheckVariable_ChanceType : NodeCanvas.Tasks.Conditions.CheckVariable<ChanceType> {}
		private class NodeCanvas_Tasks_Conditions_CheckVariable_CompanionType : NodeCanvas.Tasks.Conditions.CheckVariable<CompanionType> {}
		private class NodeCanvas_Tasks_Conditions_CheckVariable_DrawCardGenericTask_CONDITION_TYPE : NodeCanvas.Tasks.Conditions.CheckVariable<DrawCardGenericTask.CONDITION_TYPE> {}
		private class NodeCanvas_Tasks_Conditions_CheckVariable_ConditionTaskCardCompanion_CONDITION_TYPE : NodeCanvas.Tasks.Conditions.CheckVariable<ConditionTaskCardCompanion.CONDITION_TYPE> {}
		private class NodeCanvas_Tasks_Conditions_CheckVariable_CreatureType : NodeCanvas.Tasks.Conditions.CheckVariable<CreatureType> {}
		private class NodeCanvas_Tasks_Conditions_CheckVariable_PendulumZoneGroup_Direction : NodeCanvas.Tasks.Conditions.CheckVariable<PendulumZoneGroup.Direction> {}
		private class NodeCanvas_Tasks_Conditions_CheckVariable_EnvironmentStateFaction : NodeCanvas.Tasks.Conditions.CheckVariable<Fentera.EnvironmentalStates.EnvironmentStateFaction> {}
		private class NodeCanvas_Tasks_Conditions_CheckVariable_EnvironmentStateType : NodeCanvas.Tasks.Conditions.CheckVariable<Fentera.EnvironmentalStates.EnvironmentStateType> {}
		private class NodeCanvas_Tasks_Conditions_CheckVariable_Equipment_EquipmentType : NodeCanvas.Tasks.Conditions.CheckVariable<Equipment.EquipmentType> {}
		private class NodeCanvas_Tasks_Conditions_CheckVariable_Handedness : NodeCanvas.Tasks.Conditions.CheckVariable<Handedness> {}
		private class NodeCanvas_Tasks_Conditions_CheckVariable_Keyword : NodeCanvas.Tasks.Conditions.CheckVariable<Keyword> {}
		/// <summary>
		/// Closes CheckVariable. Only the ListContainsElement group follows.
		/// </summary>
		private class NodeCanvas_Tasks_Conditions_CheckVariable_WheelSpinTask_SHUFFLE_TYPE : NodeCanvas.Tasks.Conditions.CheckVariable<WheelSpinTask.SHUFFLE_TYPE> {}

		/// <summary>
		/// Twelfth and last group: ListContainsElement&lt;T&gt;, also from
		/// NodeCanvas.Tasks.Conditions. With this group the class declares 12 groups of 34 classes,
		/// 408 in all. Adding a thirteenth generic base means writing another 34 lines in the same
		/// order with the same suffix pattern.
		/// </summary>
		private class NodeCanvas_Tasks_Conditions_ListContainsElement_Boolean : NodeCanvas.Tasks.Conditions.ListContainsElement<bool> {}
		private class NodeCanvas_Tasks_Conditions_ListContainsElement_Single : NodeCanvas.Tasks.Conditions.ListContainsElement<float> {}
		private class NodeCanvas_Tasks_Conditions_ListContainsElement_Int32 : NodeCanvas.Tasks.Conditions.ListContainsElement<int> {}
		private class NodeCanvas_Tasks_Conditions_ListContainsElement_Vector2 : NodeCanvas.Tasks.Conditions.ListContainsElement<UnityEngine.Vector2> {}
		private class NodeCanvas_Tasks_Conditions_ListContainsElement_Vector3 : NodeCanvas.Tasks.Conditions.ListContainsElement<UnityEngine.Vector3> {}
		private class NodeCanvas_Tasks_Conditions_ListContainsElement_Vector4 : NodeCanvas.Tasks.Conditions.ListContainsElement<UnityEngine.Vector4> {}
		private class NodeCanvas_Tasks_Conditions_ListContainsElement_Quaternion : NodeCanvas.Tasks.Conditions.ListContainsElement<UnityEngine.Quaternion> {}
		private class NodeCanvas_Tasks_Conditions_ListContainsElement_Keyframe : NodeCanvas.Tasks.Conditions.ListContainsElement<UnityEngine.Keyframe> {}
		private class NodeCanvas_Tasks_Conditions_ListContainsElement_Bounds : NodeCanvas.Tasks.Conditions.ListContainsElement<UnityEngine.Bounds> {}
		private class NodeCanvas_Tasks_Conditions_ListContainsElement_Color : NodeCanvas.Tasks.Conditions.ListContainsElement<UnityEngine.Color> {}
		private class NodeCanvas_Tasks_Conditions_ListContainsElement_Rect : NodeCanvas.Tasks.Conditions.ListContainsElement<UnityEngine.Rect> {}
		private class NodeCanvas_Tasks_Conditions_ListContainsElement_ContactPoint : NodeCanvas.Tasks.Conditions.ListContainsElement<UnityEngine.ContactPoint> {}
		private class NodeCanvas_Tasks_Conditions_ListContainsElement_ContactPoint2D : NodeCanvas.Tasks.Conditions.ListContainsElement<UnityEngine.ContactPoint2D> {}
		private class NodeCanvas_Tasks_Conditions_ListContainsElement_Collision : NodeCanvas.Tasks.Conditions.ListContainsElement<UnityEngine.Collision> {}
		private class NodeCanvas_Tasks_Conditions_ListContainsElement_Collision2D : NodeCanvas.Tasks.Conditions.ListContainsElement<UnityEngine.Collision2D> {}
		private class NodeCanvas_Tasks_Conditions_ListContainsElement_RaycastHit : NodeCanvas.Tasks.Conditions.ListContainsElement<UnityEngine.RaycastHit> {}
		private class NodeCanvas_Tasks_Conditions_ListContainsElement_RaycastHit2D : NodeCanvas.Tasks.Conditions.ListContainsElement<UnityEngine.RaycastHit2D> {}
		private class NodeCanvas_Tasks_Conditions_ListContainsElement_Space : NodeCanvas.Tasks.Conditions.ListContainsElement<UnityEngine.Space> {}
		private class NodeCanvas_Tasks_Conditions_ListContainsElement_LayerMask : NodeCanvas.Tasks.Conditions.ListContainsElement<UnityEngine.LayerMask> {}
		private class NodeCanvas_Tasks_Conditions_ListContainsElement_DrawCardGenericTask_CARD_CATEGORY : NodeCanvas.Tasks.Conditions.ListContainsElement<DrawCardGenericTask.CARD_CATEGORY> {}
		private class NodeCanvas_Tasks_Conditions_ListContainsElement_CardRarity : NodeCanvas.Tasks.Conditions.ListContainsElement<CardRarity> {}
		private class NodeCanvas_Tasks_Conditions_ListContainsElement_CardType : NodeCanvas.Tasks.Conditions.ListContainsElement<CardType> {}
		private class NodeCanvas_Tasks_Conditions_ListContainsElement_ChanceType : NodeCanvas.Tasks.Conditions.ListContainsElement<ChanceType> {}
		private class NodeCanvas_Tasks_Conditions_ListContainsElement_CompanionType : NodeCanvas.Tasks.Conditions.ListContainsElement<CompanionType> {}
		private class NodeCanvas_Tasks_Conditions_ListContainsElement_DrawCardGenericTask_CONDITION_TYPE : NodeCanvas.Tasks.Conditions.ListContainsElement<DrawCardGenericTask.CONDITION_TYPE> {}
		private class NodeCanvas_Tasks_Conditions_ListContainsElement_ConditionTaskCardCompanion_CONDITION_TYPE : NodeCanvas.Tasks.Conditions.ListContainsElement<ConditionTaskCardCompanion.CONDITION_TYPE> {}
		private class NodeCanvas_Tasks_Conditions_ListContainsElement_CreatureType : NodeCanvas.Tasks.Conditions.ListContainsElement<CreatureType> {}
		private class NodeCanvas_Tasks_Conditions_ListContainsElement_PendulumZoneGroup_Direction : NodeCanvas.Tasks.Conditions.ListContainsElement<PendulumZoneGroup.Direction> {}
		private class NodeCanvas_Tasks_Conditions_ListContainsElement_EnvironmentStateFaction : NodeCanvas.Tasks.Conditions.ListContainsElement<Fentera.EnvironmentalStates.EnvironmentStateFaction> {}
		private class NodeCanvas_Tasks_Conditions_ListContainsElement_EnvironmentStateType : NodeCanvas.Tasks.Conditions.ListContainsElement<Fentera.EnvironmentalStates.EnvironmentStateType> {}
		private class NodeCanvas_Tasks_Conditions_ListContainsElement_Equipment_EquipmentType : NodeCanvas.Tasks.Conditions.ListContainsElement<Equipment.EquipmentType> {}
		private class NodeCanvas_Tasks_Conditions_ListContainsElement_Handedness : NodeCanvas.Tasks.Conditions.ListContainsElement<Handedness> {}
		private class NodeCanvas_Tasks_Conditions_ListContainsElement_Keyword : NodeCanvas.Tasks.Conditions.ListContainsElement<Keyword> {}
		/// <summary>
		/// Final subclass of the final group. This entry ends every list in the file, so a type
		/// argument appended after it in one list should also be appended here and in the other
		/// fourteen.
		/// </summary>
		private class NodeCanvas_Tasks_Conditions_ListContainsElement_WheelSpinTask_SHUFFLE_TYPE : NodeCanvas.Tasks.Conditions.ListContainsElement<WheelSpinTask.SHUFFLE_TYPE> {}
	}
}
