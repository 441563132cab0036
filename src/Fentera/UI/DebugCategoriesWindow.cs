/*
 * First tab of the debug menu. Its toolbar lists the DebugManager categories that have active
 * options, and choosing one rebuilds the window's controls from that category's fixed methods, the
 * methods its suppliers return and its values. Initialize must run before OnSelected, because
 * OnSelected fills the toolbar that Initialize creates.
 */
using System.Collections.Generic;

namespace Fentera.UI
{
    // The debug menu's first window: DebugManager's categories on its toolbar, and the methods and values of the one chosen
    public class DebugCategoriesWindow : BaseDebugWindow
    {
        private DebugCategoryControl m_categoryControl;
        private List<string> m_categories;

        public override void Initialize()
        {
            // The toolbar starts empty; OnSelected gives it the real category names.
            m_categoryControl = new DebugCategoryControl(new string[0]);
            // The lambda ignores the category it is passed, because ShowCategory reads
            // CurrentCategory itself.
            m_categoryControl.OnCategoryChanged = a_category => ShowCategory();
            ToolbarControls.Add(m_categoryControl);
        }

        public override bool IsAvailable()
        {
            // Because this returns true, DebugMenu's FindAll always keeps this window, which lines
            // it up with the "Debug" tab name.
            return true;
        }

        // The categories and their dynamic methods are asked again each time the window is shown
        public override void OnSelected()
        {
            m_categories = DebugManager.Instance.GetCategoriesWithActiveDebugOptions();
            m_categoryControl.SetCategories(m_categories.ToArray());
            ShowCategory();
            base.OnSelected();
        }

        public override void Update(bool a_isSelected)
        {
        }

        private void ShowCategory()
        {
            DebugManager manager = DebugManager.Instance;
            // The clamp keeps an index from a longer category list within bounds: index 4 with 3
            // categories shows the third.
            string category = m_categories[UnityEngine.Mathf.Clamp(m_categoryControl.CurrentCategory, 0, m_categories.Count - 1)];
            // Controls are rebuilt from nothing on each call, so leftover controls from the
            // previous category never stay.
            Controls.Clear();

            List<DebugMethod> methods;
            if (manager.DebugMethods.TryGetValue(category, out methods))
            {
                foreach (DebugMethod method in methods)
                    Controls.Add(new DebugMethodControl(method.Name, method.Description, method.Invoke));
            }

            List<DynamicDebugMethodSupplier> suppliers;
            if (manager.DynamicDebugMethodSuppliers.TryGetValue(category, out suppliers))
            {
                foreach (DynamicDebugMethodSupplier supplier in suppliers)
                {
                    // Suppliers are called on every showing, so their methods follow the current
                    // state. A null list adds nothing.
                    List<DynamicDebugMethod> dynamicMethods = supplier.Invoke();
                    if (dynamicMethods == null)
                        continue;
                    foreach (DynamicDebugMethod method in dynamicMethods)
                        Controls.Add(new DebugMethodControl(method.Name, method.Description, method.Action));
                }
            }

            List<DebugValue> values;
            if (manager.DebugValues.TryGetValue(category, out values))
            {
                foreach (DebugValue value in values)
                {
                    // The type is matched exactly. Bool and int get their own controls, and any
                    // other type gets a float control.
                    if (value.Type == typeof(bool))
                        Controls.Add(new DebugBoolValueControl(value));
                    else if (value.Type == typeof(int))
                        Controls.Add(new DebugIntValueControl(value));
                    else
                        Controls.Add(new DebugFloatValueControl(value));
                }
            }
        }
    }
}
