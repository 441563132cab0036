/*
 * Discovers debug tooling by reflection over the assembly that contains DebugManager: static
 * methods, fields and properties carrying debug attributes, static methods that supply dynamic
 * debug methods, and classes marked as debug windows. Discovered members are validated, then filed
 * into dictionaries keyed by category name, with "No Category" used when none is given.
 * Construction runs the whole scan once; Initialize fills the dictionaries first, then derives the
 * sorted category list and flat hotkey arrays from them. ProcessHotkeys polls Unity input to
 * invoke methods or change values bound to key combinations, and records each action as text in
 * MessageQueue.
 */
using Fentera.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Fentera {
	public class DebugManager {
		private const string k_defaultCategoryName = "No Category";

		/// <summary>
		/// Created lazily by Instance and cleared by StaticReset; any DebugManager constructed
		/// directly still runs the full reflection scan, repeating that work.
		/// </summary>
		private static DebugManager m_instance;

		/// <summary>
		/// Scratch set reused by FindCategories to merge the keys of the three dictionaries without
		/// duplicates.
		/// </summary>
		private HashSet<string> m_categoriesSet = new HashSet<string>();

		public DebugManager() {
			Initialize();
		}

		/// <summary>
		/// Returns null in non-debug builds, so every caller must null-check; the first access in a
		/// debug build constructs the manager and scans every type in the assembly, which can be
		/// slow.
		/// </summary>
		public static DebugManager Instance {
			get {
				if (Debug.isDebugBuild == false) return null;
				if (m_instance != null) return m_instance;
				m_instance = new DebugManager();
				return m_instance;
			}
		}
		/// <summary>
		/// Drops the cached instance so the next Instance access builds a new one and rescans;
		/// nothing on the old instance is cleared.
		/// </summary>
		public static void StaticReset() {
			m_instance = null;
		}

		public string[] Categories { get; private set; }
		public List<KeyValuePair<DebugWindowAttribute, IDebugWindow>> DebugWindows { get; private set; }
		public Dictionary<string, List<DebugMethod>> DebugMethods { get; private set; }
		public Dictionary<string, List<DebugValue>> DebugValues { get; private set; }
		public Dictionary<string, List<DynamicDebugMethodSupplier>> DynamicDebugMethodSuppliers { get; private set; }
		/// <summary>
		/// Text for each hotkey action, newest last; TrimMessageQueue keeps it to at most eleven
		/// entries.
		/// </summary>
		public Queue<string> MessageQueue { get; private set; }

		/// <summary>
		/// Flat arrays built once by CacheHotkeyArrays; they hold only entries whose HotKeys is not
		/// null.
		/// </summary>
		private DebugMethod[] m_cachedHotkeyDebugMethods;
		private DebugValue[] m_cachedHotkeyDebugValues;

		/// <summary>
		/// Input.GetKeyDown is true only in the frame a key goes down, so this must run once per
		/// frame to catch presses; it relies on the constructor having built the cached arrays.
		/// </summary>
		public void ProcessHotkeys() {

			//process hotkeys of all DebugMethods
			for (int i = 0; i < m_cachedHotkeyDebugMethods.Length; i++) {
				DebugMethod debugMethod = m_cachedHotkeyDebugMethods[i];
				// A combination is active only when it has at least one key and every key is held
				// or pressed; it fires only if one of those keys went down this frame. For
				// {LeftShift, F1}, holding Shift and pressing F1 invokes once, while holding both
				// on later frames leaves activated false, so nothing repeats. An empty HotKeys
				// array never fires.
				bool activate = debugMethod.HotKeys.Length > 0;
				bool activated = false;
				for (int j = 0; j < debugMethod.HotKeys.Length; j++) {
					bool down = Input.GetKey(debugMethod.HotKeys[j]);
					bool pressed = Input.GetKeyDown(debugMethod.HotKeys[j]);
					if (down == false && pressed == false) activate = false;
					else {
						if (pressed) activated = true;
					}
				}
				if (activate) {
					if (activated) {
						// An exception from the invoked method propagates out of ProcessHotkeys,
						// skipping the message and the remaining hotkeys this frame.
						debugMethod.Invoke();
						// Trimming before Enqueue lets the queue peak at eleven: with eleven
						// queued, one is dropped, then the new entry is added.
						TrimMessageQueue();
						MessageQueue.Enqueue(debugMethod.Name);
					}
				}
			}
			//to reduce the instanciation of objects, we cache them and don't make use of the dictionary keys

			//process hotkeys of all DebugValues
			bool incrementPressed = Input.GetKeyDown(KeyCode.Plus) || Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.RightArrow);
			// Read once for all values; if an increment and a decrement key go down in the same
			// frame, increment wins below.
			bool decrementPressed = Input.GetKeyDown(KeyCode.Minus) || Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.LeftArrow);
			//enumerate all DebugValues
			for (int i = 0; i < m_cachedHotkeyDebugValues.Length; i++) {
				DebugValue debugValue = m_cachedHotkeyDebugValues[i];
				bool activate = debugValue.HotKeys.Length > 0;
				bool activated = false;
				for (int j = 0; j < debugValue.HotKeys.Length; j++) {
					bool down = Input.GetKey(debugValue.HotKeys[j]);
					bool pressed = Input.GetKeyDown(debugValue.HotKeys[j]);
					if (down == false && pressed == false) activate = false;
					else {
						if (pressed) activated = true;
					}
				}
				// Incrementable values only need their combination held, not freshly pressed, and
				// each plus, Up or Right press steps up while each minus, Down or Left press steps
				// down. Such values never reach Invert: a held combination always enters this
				// branch, and an unheld one fails activate below.
				if (debugValue.Incrementable && activate != false) {
					if (incrementPressed) {
						debugValue.StepUp();
						TrimMessageQueue();
						MessageQueue.Enqueue(debugValue.Name + " -> " + debugValue.Value);
					} else if (decrementPressed) {
						debugValue.StepDown();
						TrimMessageQueue();
						MessageQueue.Enqueue(debugValue.Name + " -> " + debugValue.Value);
					}
				} else {
					// Non-incrementable values flip once on the frame their combination completes,
					// the same rule used for methods.
					if (activate) {
						if (activated) {
							debugValue.Invert();
							TrimMessageQueue();
							MessageQueue.Enqueue(debugValue.Name + " -> " + debugValue.Value);
						}
					}
				}
			}
		}

		/// <summary>
		/// The four Find calls must come first because FindCategories reads their dictionary keys
		/// and CacheHotkeyArrays flattens their lists; calling either earlier yields empty results.
		/// </summary>
		private void Initialize() {
			DebugWindows = new List<KeyValuePair<DebugWindowAttribute, IDebugWindow>>(3);
			DebugMethods = new Dictionary<string, List<DebugMethod>>(10);
			DebugValues = new Dictionary<string, List<DebugValue>>(10);
			DynamicDebugMethodSuppliers = new Dictionary<string, List<DynamicDebugMethodSupplier>>(5);
			MessageQueue = new Queue<string>(10);

			FindDebugMethods();
			FindDynamicDebugMethods();
			FindDebugFields();
			FindDebugProperties();
			FindCategories();
			FindDebugWindows();
			CacheHotkeyArrays();
		}
		private void FindDebugWindows() {
			Assembly asm = typeof(DebugManager).Assembly;
			// Attributes are matched without inheritance. Each class needs a public parameterless
			// constructor for Activator.CreateInstance and must implement IDebugWindow, or the
			// cast throws and the manager fails to construct.
			Type[] classesWithAttribute = asm.GetTypes().Where(m => m.GetCustomAttributes(typeof(DebugWindowAttribute), false).Length > 0).ToArray();
			for (int i = 0; i < classesWithAttribute.Length; i++) {
				DebugWindowAttribute attribute = GetAttribute<DebugWindowAttribute>(classesWithAttribute[i]);
				IDebugWindow componentInstance = (IDebugWindow)Activator.CreateInstance(classesWithAttribute[i]);
				DebugWindows.Add(new KeyValuePair<DebugWindowAttribute, IDebugWindow>(attribute, componentInstance));
			}
			// Ascending by Order; List.Sort is not stable, so windows with equal Order may appear
			// in any relative order.
			DebugWindows.Sort((x, y) => (x.Key.Order.CompareTo(y.Key.Order)));
		}
		private void FindDebugMethods() {
			Assembly asm = typeof(DebugManager).Assembly;
			MethodInfo[] methods = asm.GetTypes().SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)).Where(m => m.GetCustomAttributes(typeof(DebugAttribute), false).Length > 0).ToArray();
			for (int i = 0; i < methods.Length; i++) {
				if (ValidateMethod(methods[i]) == false) continue;
				DebugAttribute debugAttribute = GetAttribute<DebugAttribute>(methods[i]);
				DebugCategoryAttribute debugCategoryAttribute = GetAttribute<DebugCategoryAttribute>(methods[i]);
				DebugHotkeyAttribute debugHotkeyAttribute = GetAttribute<DebugHotkeyAttribute>(methods[i]);
				// A null or empty attribute name falls back to the member name; duplicate names
				// are not checked and can share a category.
				string name = (string.IsNullOrEmpty(debugAttribute.Name)) ? methods[i].Name : debugAttribute.Name;
				// A null hotkey array means no hotkey and keeps the method out of the cached
				// hotkey arrays.
				KeyCode[] hotkeyKeys = (debugHotkeyAttribute == null) ? null : debugHotkeyAttribute.Key;
				DebugMethod validatedMethod = new DebugMethod(name, debugAttribute.Description, hotkeyKeys, methods[i]);
				// Each category list is created on first use; members without a category attribute
				// go under k_defaultCategoryName.
				if (debugCategoryAttribute != null) {
					List<DebugMethod> list = null;
					if (DebugMethods.TryGetValue(debugCategoryAttribute.Category, out list)) list.Add(validatedMethod);
					else {
						list = new List<DebugMethod>(); list.Add(validatedMethod);
						DebugMethods.Add(debugCategoryAttribute.Category, list);
					}
				} else {
					List<DebugMethod> list = null;
					if (DebugMethods.TryGetValue(k_defaultCategoryName, out list)) list.Add(validatedMethod);
					else {
						list = new List<DebugMethod>(); list.Add(validatedMethod);
						DebugMethods.Add(k_defaultCategoryName, list);
					}
				}
			}
		}
		private void FindDynamicDebugMethods() {
			Assembly asm = typeof(DebugManager).Assembly;
			MethodInfo[] methods = asm.GetTypes().SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)).Where(m => m.GetCustomAttributes(typeof(DynamicDebugMethodSupplierAttribute), false).Length > 0).ToArray();
			for (int i = 0; i < methods.Length; i++) {
				if (ValidateDynamicMethod(methods[i]) == false) continue;
				DynamicDebugMethodSupplierAttribute debugAttribute = GetAttribute<DynamicDebugMethodSupplierAttribute>(methods[i]);
				DynamicDebugMethodSupplier validatedMethod = new DynamicDebugMethodSupplier(methods[i]);
				// The category comes from the supplier attribute itself, and only null selects the
				// default, so an empty string becomes its own category key.
				if (debugAttribute.Category != null) {
					List<DynamicDebugMethodSupplier> list = null;
					if (DynamicDebugMethodSuppliers.TryGetValue(debugAttribute.Category, out list)) list.Add(validatedMethod);
					else {
						list = new List<DynamicDebugMethodSupplier>(); list.Add(validatedMethod);
						DynamicDebugMethodSuppliers.Add(debugAttribute.Category, list);
					}
				} else {
					List<DynamicDebugMethodSupplier> list = null;
					if (DynamicDebugMethodSuppliers.TryGetValue(k_defaultCategoryName, out list)) list.Add(validatedMethod);
					else {
						list = new List<DynamicDebugMethodSupplier>(); list.Add(validatedMethod);
						DynamicDebugMethodSuppliers.Add(k_defaultCategoryName, list);
					}
				}
			}
		}
		private void FindDebugFields() {
			Assembly asm = typeof(DebugManager).Assembly;
			FieldInfo[] fields = asm.GetTypes().SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)).Where(m => m.GetCustomAttributes(typeof(DebugAttribute), false).Length > 0).ToArray();
			for (int i = 0; i < fields.Length; i++) {
				if (ValidateField(fields[i]) == false) continue;
				DebugAttribute debugAttribute = GetAttribute<DebugAttribute>(fields[i]);
				DebugCategoryAttribute debugCategoryAttribute = GetAttribute<DebugCategoryAttribute>(fields[i]);
				DebugHotkeyAttribute debugHotkeyAttribute = GetAttribute<DebugHotkeyAttribute>(fields[i]);
				string name = (string.IsNullOrEmpty(debugAttribute.Name)) ? fields[i].Name : debugAttribute.Name;
				KeyCode[] hotkeyKeys = (debugHotkeyAttribute == null) ? null : debugHotkeyAttribute.Key;
				DebugValue validatedField = new DebugValue(name, debugAttribute.Description, hotkeyKeys, fields[i], null);
				// Fields and properties share the DebugValues dictionary, so one category can mix
				// both.
				string categoryName = (debugCategoryAttribute == null) ? k_defaultCategoryName : debugCategoryAttribute.Category;
				List<DebugValue> list = null;
				if (DebugValues.TryGetValue(categoryName, out list)) list.Add(validatedField);
				else {
					list = new List<DebugValue>(); list.Add(validatedField);
					DebugValues.Add(categoryName, list);
				}
			}
		}
		private void FindDebugProperties() {
			Assembly asm = typeof(DebugManager).Assembly;
			PropertyInfo[] properties = asm.GetTypes().SelectMany(t => t.GetProperties(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)).Where(m => m.GetCustomAttributes(typeof(DebugAttribute), false).Length > 0).ToArray();
			for (int i = 0; i < properties.Length; i++) {
				// Fields and properties are limited to the types in m_acceptedTypes; invalid ones
				// are logged and skipped.
				if (ValidateProperty(properties[i]) == false) continue;
				DebugAttribute debugAttribute = GetAttribute<DebugAttribute>(properties[i]);
				DebugCategoryAttribute debugCategoryAttribute = GetAttribute<DebugCategoryAttribute>(properties[i]);
				DebugHotkeyAttribute debugHotkeyAttribute = GetAttribute<DebugHotkeyAttribute>(properties[i]);
				string name = (string.IsNullOrEmpty(debugAttribute.Name)) ? properties[i].Name : debugAttribute.Name;
				KeyCode[] hotkeyKeys = (debugHotkeyAttribute == null) ? null : debugHotkeyAttribute.Key;
				DebugValue validatedProperty = new DebugValue(name, debugAttribute.Description, hotkeyKeys, properties[i], null);
				string categoryName = (debugCategoryAttribute == null) ? k_defaultCategoryName : debugCategoryAttribute.Category;
				List<DebugValue> list = null;
				if (DebugValues.TryGetValue(categoryName, out list)) list.Add(validatedProperty);
				else {
					list = new List<DebugValue>(); list.Add(validatedProperty);
					DebugValues.Add(categoryName, list);
				}
			}
		}
		private void FindCategories() {
			m_categoriesSet.Clear();
			foreach (string category in DebugMethods.Keys) m_categoriesSet.Add(category);
			foreach (string category in DebugValues.Keys) m_categoriesSet.Add(category);
			foreach (string category in DynamicDebugMethodSuppliers.Keys) m_categoriesSet.Add(category);
			Categories = m_categoriesSet.ToArray();
			// InvariantCulture compares linguistically rather than ordinally, giving the same
			// order on every device locale.
			Array.Sort(Categories, System.StringComparer.InvariantCulture);
		}
		/// <summary>
		/// Built only during Initialize, so entries later added to or removed from the public
		/// dictionaries are not seen by ProcessHotkeys.
		/// </summary>
		private void CacheHotkeyArrays() {
			List<DebugMethod> debugMethods = new List<DebugMethod>();
			List<DebugValue> debugValues = new List<DebugValue>();
			foreach(var kvp in DebugMethods) {
				foreach(DebugMethod method in kvp.Value) {
					if (method.HotKeys != null)
						debugMethods.Add(method);
				}
			}
			foreach(var kvp in DebugValues) {
				foreach(DebugValue value in kvp.Value) {
					if (value.HotKeys != null)
						debugValues.Add(value);
				}
			}
			m_cachedHotkeyDebugMethods = debugMethods.ToArray();
			m_cachedHotkeyDebugValues = debugValues.ToArray();
		}

		/// <summary>
		/// Returns the first attribute that is a T or derives from T, ignoring inherited
		/// attributes, or null when none matches; the overloads below do the same for fields,
		/// properties and types.
		/// </summary>
		public static T GetAttribute<T>(MethodInfo a_methodInfo) where T : System.Attribute {
			var attributes = a_methodInfo.GetCustomAttributes(false);
			foreach (var attribute in attributes) {
				T attrib = attribute as T;
				if (attrib != null) return attrib;
			}
			return null;
		}
		public static T GetAttribute<T>(FieldInfo a_fieldInfo) where T : System.Attribute {
			var attributes = a_fieldInfo.GetCustomAttributes(false);
			foreach (var attribute in attributes) {
				T attrib = attribute as T;
				if (attrib != null) return attrib;
			}
			return null;
		}
		public static T GetAttribute<T>(PropertyInfo a_propertyInfo) where T : System.Attribute {
			var attributes = a_propertyInfo.GetCustomAttributes(false);
			foreach (var attribute in attributes) {
				T attrib = attribute as T;
				if (attrib != null) return attrib;
			}
			return null;
		}
		public static T GetAttribute<T>(Type a_type) where T : System.Attribute {
			var attributes = a_type.GetCustomAttributes(false);
			foreach (var attribute in attributes) {
				T attrib = attribute as T;
				if (attrib != null) return attrib;
			}
			return null;
		}

		/// <summary>
		/// Returns a list of all categories the have atleast one valid DebugMethod or DebugValue.
		/// Only categories returned by this method should be shown in the DebugMenu.
		/// </summary>
		public List<string> GetCategoriesWithActiveDebugOptions() {
			List<string> filtered = new List<string>();
			for (int i = 0; i < Categories.Length; i++) {
				if (DoesCategoryHaveValidDebugOptions(Categories[i])) filtered.Add(Categories[i]);
			}
			return filtered;
		}
		public bool DoesCategoryHaveValidDebugOptions(string a_category) {
			List<DebugValue> currentDebugValues = null;
			// Discovery creates each list with one element, so a present key normally means true;
			// the Count checks matter only if the publicly exposed lists were emptied.
			if (DebugValues.TryGetValue(a_category, out currentDebugValues)) if (currentDebugValues.Count > 0) return true;
			List<DebugMethod> currentDebugMethods = null;
			if (DebugMethods.TryGetValue(a_category, out currentDebugMethods)) if (currentDebugMethods.Count > 0) return true;
			List<DynamicDebugMethodSupplier> currentDynamicDebugMethods = null;
			if (DynamicDebugMethodSuppliers.TryGetValue(a_category, out currentDynamicDebugMethods)) {
				for (int i = 0; i < currentDynamicDebugMethods.Count; i++) {
					// Suppliers run again on every check, so their cost and side effects repeat;
					// null or an empty list counts as no options.
					List<DynamicDebugMethod> methods = currentDynamicDebugMethods[i].Invoke();
					if (methods != null && methods.Count > 0) return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Exact type match, so double, long, enum or nullable fields and properties are rejected.
		/// </summary>
		private Type[] m_acceptedTypes = new Type[3] { typeof(bool), typeof(int), typeof(float) };
		/// <summary>
		/// Instance methods and methods with any parameters are logged and skipped; the return type
		/// is not checked, and DebugMethod.Invoke discards any result.
		/// </summary>
		private bool ValidateMethod(MethodInfo a_methodInfo) {
			if (a_methodInfo.IsStatic == false) {
				Debug.LogError("Debug method must be static: " + a_methodInfo.DeclaringType.Name + "." + a_methodInfo.Name);
				return false;
			}
			if (a_methodInfo.GetParameters().Length > 0) {
				Debug.LogError("Debug method must not require parameters: " + a_methodInfo.DeclaringType.Name + "." + a_methodInfo.Name);
				return false;
			}
			return true;
		}
		private bool ValidateDynamicMethod(MethodInfo a_methodInfo) {
			if (a_methodInfo.IsStatic == false) {
				Debug.LogError("Dynamic debug method must be static: " + a_methodInfo.DeclaringType.Name + "." + a_methodInfo.Name);
				return false;
			}
			if (a_methodInfo.GetParameters().Length > 0) {
				Debug.LogError("Dynamic debug method must not require parameters: " + a_methodInfo.DeclaringType.Name + "." + a_methodInfo.Name);
				return false;
			}
			// Requires exactly List<DynamicDebugMethod>; a derived list type or an interface type
			// fails.
			if (a_methodInfo.ReturnType != typeof(List<DynamicDebugMethod>)) {
				Debug.LogError("Dynamic debug method must return type List<DynamicDebugMethod>: " + a_methodInfo.DeclaringType.Name + "." + a_methodInfo.Name);
				return false;
			}
			return true;
		}
		private bool ValidateField(FieldInfo a_fieldInfo) {
			if (a_fieldInfo.IsStatic == false) {
				Debug.LogError("Debug field must be static: " + a_fieldInfo.DeclaringType.Name + "." + a_fieldInfo.Name);
				return false;
			}
			Type fieldType = a_fieldInfo.FieldType;
			bool isAcceptedType = false;
			for (int i = 0; i < m_acceptedTypes.Length; i++) {
				if (fieldType == m_acceptedTypes[i]) {
					isAcceptedType = true;
					break;
				}
			}
			if (isAcceptedType == false) {
				string acceptedTypesString = string.Empty;
				for (int i = 0; i < m_acceptedTypes.Length; i++) {
					// Concatenating a Type uses its full name, so the message lists
					// "System.Boolean, System.Int32, System.Single".
					acceptedTypesString += m_acceptedTypes[i];
					if (i < m_acceptedTypes.Length - 1) acceptedTypesString += ", ";
				}
				Debug.LogError("Debug field must be a of type " + acceptedTypesString + ": " + a_fieldInfo.DeclaringType.Name + "." + a_fieldInfo.Name);
				return false;
			}
			return true;
		}
		private bool ValidateProperty(PropertyInfo a_propertyInfo) {
			// CanRead and CanWrite are true whenever a getter or setter exists at any access
			// level, so a private setter passes.
			if (a_propertyInfo.CanRead == false) {
				Debug.LogError("Debug property must be readable statically: " + a_propertyInfo.DeclaringType.Name + "." + a_propertyInfo.Name);
				return false;
			}
			if (a_propertyInfo.CanWrite == false) {
				Debug.LogError("Debug property must be writable statically: " + a_propertyInfo.DeclaringType.Name + "." + a_propertyInfo.Name);
				return false;
			}
			Type fieldType = a_propertyInfo.PropertyType;
			bool isAcceptedType = false;
			for (int i = 0; i < m_acceptedTypes.Length; i++) {
				if (fieldType == m_acceptedTypes[i]) {
					isAcceptedType = true;
					break;
				}
			}
			if (isAcceptedType == false) {
				string acceptedTypesString = string.Empty;
				for (int i = 0; i < m_acceptedTypes.Length; i++) {
					acceptedTypesString += m_acceptedTypes[i];
					if (i < m_acceptedTypes.Length - 1) acceptedTypesString += ", ";
				}
				Debug.LogError("Debug property must be a of type " + acceptedTypesString + ": " + a_propertyInfo.DeclaringType.Name + "." + a_propertyInfo.Name);
				return false;
			}
			return true;
		}

		private void TrimMessageQueue() {
			// Called before each Enqueue; dropping from the front discards the oldest messages
			// first.
			while (MessageQueue.Count > 10) {
				MessageQueue.Dequeue();
			}
		}
	}

	/// <summary>
	/// Wraps a validated static, parameterless method with its display name, description and
	/// optional hotkeys; HotKeys is null when the method has no hotkey attribute.
	/// </summary>
	public class DebugMethod {
		public string Name { get; private set; }
		public string Description { get; private set; }
		public KeyCode[] HotKeys { get; private set; }

		private MethodInfo m_method;

		public DebugMethod(string a_name, string a_description, KeyCode[] a_hotkeys, MethodInfo a_method) {
			Name = a_name;
			Description = a_description;
			HotKeys = a_hotkeys;
			m_method = a_method;
		}

		public void Invoke() {
			// A null target suits a static method and null arguments suit no parameters;
			// exceptions from the target arrive wrapped in TargetInvocationException.
			m_method.Invoke(null, null);
		}
	}
}
