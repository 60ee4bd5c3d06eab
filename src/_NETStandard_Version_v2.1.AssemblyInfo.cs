using System.Reflection;

[assembly: global::System.Reflection.AssemblyCompanyAttribute("WeldeLor")]
[assembly: global::System.Reflection.AssemblyConfigurationAttribute("Debug")]
[assembly: global::System.Reflection.AssemblyFileVersionAttribute("1.0.0.0")]
[assembly: global::System.Reflection.AssemblyInformationalVersionAttribute("1.0.0.0")]
[assembly: global::System.Reflection.AssemblyProductAttribute("WeldeLor")]
[assembly: global::System.Reflection.AssemblyTitleAttribute("WeldeLor")]
[assembly: global::System.Reflection.AssemblyVersionAttribute("1.0.0.0")]
