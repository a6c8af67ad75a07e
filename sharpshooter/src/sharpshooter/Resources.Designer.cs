namespace SharpShooter
{
  /// <summary>
  ///   Клас ресурсу із сильною типізацією для пошуку локалізованих рядків тощо.
  /// </summary>
  // Цей клас створено автоматично класом StronglyTypedResourceBuilder
  // за допомогою такого засобу, як ResGen або Visual Studio.
  // Щоб додати або видалити член, відредагуйте файл ResX, а потім перезапустіть ResGen
  // з параметром /str або перебудуйте свій проект VS.
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  internal class Resources
  {

    private static global::System.Resources.ResourceManager resourceMan;

    private static global::System.Globalization.CultureInfo resourceCulture;

    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
    internal Resources()
    {
    }

    /// <summary>
    ///   Повертає кешований екземпляр ResourceManager, що використовується цим класом.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static global::System.Resources.ResourceManager ResourceManager
    {
      get
      {
        if (object.ReferenceEquals(resourceMan, null))
        {
          global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SharpShooter.Resources", typeof(Resources).Assembly);
          resourceMan = temp;
        }
        return resourceMan;
      }
    }

    /// <summary>
    ///   Перевизначає властивість CurrentUICulture поточного потоку для всіх
    ///   звернень до ресурсу за допомогою цього класу ресурсу із сильною типізацією.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static global::System.Globalization.CultureInfo Culture
    {
      get
      {
        return resourceCulture;
      }
      set
      {
        resourceCulture = value;
      }
    }

    /// <summary>
    ///   Шукає локалізований рядок, схожий на Can not create window.
    /// </summary>
    internal static string CanNotCreateWindow
    {
      get
      {
        return ResourceManager.GetString("CanNotCreateWindow", resourceCulture);
      }
    }

    /// <summary>
    /// Looks up a localized string similar to Shharp Shooter.
    /// </summary>
    internal static string ToolWindowTitle
    {
      get
      {
        return ResourceManager.GetString("ToolWindowTitle", resourceCulture);
      }
    }
  }
}
