/*
 * Looks up localized strings from the embedded resources for a chosen culture and applies them to
 * WinForms forms. SetLanguage sets the culture that GetString uses. ApplyLanguageToForm then walks
 * controls and strip items recursively, building each key from the parent's name and the control's
 * own name. A missing key comes back as a bracketed placeholder, so the text of that control is
 * left unchanged.
 */
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows.Forms;

public static class LanguageManager
{
    private static ResourceManager? _resourceManager;
    /// <summary>
    /// Starts as the machine's current culture, and only SetLanguage changes it.
    /// </summary>
    private static CultureInfo _currentCulture;

    static LanguageManager()
    {
        _resourceManager = new ResourceManager("FENDARIA.Resources.Resources", Assembly.GetExecutingAssembly());
        _currentCulture = CultureInfo.CurrentCulture;
    }

    public static string GetString(string name)
    {
        try
        {
            string? value = _resourceManager.GetString(name, _currentCulture);
            // A missing key gives "[name]", for example "[Form1_Title]", and the callers compare
            // against exactly this form.
            return value ?? $"[{name}]";
        }
        catch (MissingManifestResourceException ex)
        {
            System.Diagnostics.Debug.WriteLine($"资源未找到: {name}, 错误: {ex.Message}");
            return $"[{name}]";
        }
    }

    public static void SetLanguage(string languageCode)
    {
        try
        {
            // An unknown code throws here before any thread culture is changed, so only the lookup
            // culture falls back to invariant.
            _currentCulture = new CultureInfo(languageCode);
            CultureInfo.DefaultThreadCurrentUICulture = _currentCulture;
            Thread.CurrentThread.CurrentCulture = _currentCulture;
            Thread.CurrentThread.CurrentUICulture = _currentCulture;
            Application.CurrentCulture = _currentCulture;
        }
        catch
        {
            _currentCulture = CultureInfo.InvariantCulture;
        }
    }

    public static void ApplyLanguageToForm(Form form)
    {
        // 更新窗口标题
        string titleKey = $"{form.Name}_Title";
        string titleValue = GetString(titleKey);
        if (titleValue != $"[{titleKey}]")
        {
            form.Text = titleValue;
        }
        
        // 递归更新所有控件
        UpdateControlText(form);
    }

    private static void UpdateControlText(Control control)
    {
        // 跳过输入类控件
        if (control is TextBox || control is ComboBox || control is DataGridView)
        {
            return;
        }

        // 更新标签和按钮等有Text属性的控件
        string key = $"{control.Parent?.Name}_{control.Name}_Text";
        string value = GetString(key);
        if (value != $"[{key}]")
        {
            control.Text = value;
        }

        // 处理菜单项
        if (control is MenuStrip menuStrip)
        {
            UpdateMenuItemsText(menuStrip.Items);
        }

        // 处理状态栏项
        else if (control is StatusStrip statusStrip)
        {
            UpdateMenuItemsText(statusStrip.Items);
        }

        // 递归处理所有子控件
        foreach (Control child in control.Controls)
        {
            UpdateControlText(child);
        }
    }

    private static void UpdateMenuItemsText(ToolStripItemCollection items)
    {
        foreach (ToolStripItem item in items)
        {
            // Top-level strip items have no OwnerItem, so their keys start with an underscore, as
            // in "_fileMenu_Text".
            string key = $"{item.OwnerItem?.Name}_{item.Name}_Text";
            string value = GetString(key);
            if (value != $"[{key}]")
            {
                item.Text = value;
            }

            // 处理子菜单项
            if (item is ToolStripMenuItem menuItem && menuItem.HasDropDownItems)
            {
                UpdateMenuItemsText(menuItem.DropDownItems);
            }
        }
    }
}
