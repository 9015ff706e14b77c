// Example start in place of the slope-design host (which is not part of the project): it does the host's
// part and no more. It loads the plug-in assemblies given, finds their Geosynthetic types by their Labels,
// sets the inputs given for a product (by the inputs' Labels), calls the product's Initialize and prints
// every labelled value. A value that the product's option list doesn't hold is refused with the message
// of the conversion that fails.
//   Ixtador.SlopeHost <plug-in .dll or folder>... [-d NAME=VALUE]... [<product label> [<input label>=<value>]...]...
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Ixtador;
using Ixtador.Slope.Reinforcement;

static class Program
{
    static int Main(string[] args)
    {
        var assemblies = new List<Assembly>();
        var inputs = new Dictionary<string, List<string>>();
        List<string> current = null;
        for (int i = 0; i < args.Length; i++)
        {
            string arg = args[i];
            if (arg == "-d" && i + 1 < args.Length)
            {
                string[] setting = args[++i].Split(new[] { '=' }, 2);
                Document.Set(setting[0], setting.Length > 1 ? setting[1] : "");
            }
            else if (Directory.Exists(arg))
                assemblies.AddRange(Directory.GetFiles(arg, "*.dll").Select(Assembly.LoadFrom));
            else if (File.Exists(arg))
                assemblies.Add(Assembly.LoadFrom(arg));
            else if (arg.Contains("=") && current != null)
                current.Add(arg);
            else if (!arg.Contains("="))
                inputs[arg] = current = new List<string>();
            else
            {
                Console.Error.WriteLine("An input comes after the label of its product: " + arg);
                return 2;
            }
        }

        var products = new List<Geosynthetic>();
        foreach (Type type in assemblies.Distinct().SelectMany(a => a.GetTypes()))
        {
            if (type.IsAbstract || !typeof(Geosynthetic).IsAssignableFrom(type) || Label(type) == null)
                continue;
            var product = (Geosynthetic)Activator.CreateInstance(type);
            if (inputs.TryGetValue(Label(type), out var given))
            {
                foreach (string input in given)
                {
                    string[] pair = input.Split(new[] { '=' }, 2);
                    PropertyInfo property = type.GetProperties().FirstOrDefault(p => p.CanWrite && Label(p) == pair[0]);
                    try
                    {
                        if (property == null)
                            throw new ArgumentException("The product has no input of this label.");
                        property.SetValue(product, Parse(property.PropertyType, pair[1]));
                    }
                    catch (Exception e) when (e is ArgumentException || e is FormatException)
                    {
                        Console.Error.WriteLine(Label(type) + ", " + pair[0] + ": " + e.Message);
                        return 1;
                    }
                }
                inputs.Remove(Label(type));
            }
            products.Add(product);
        }
        if (inputs.Count > 0)
        {
            Console.Error.WriteLine("No product of this label: " + string.Join(", ", inputs.Keys));
            return 1;
        }

        foreach (Geosynthetic product in products)
        {
            Type type = product.GetType();
            type.GetMethod("Initialize", Type.EmptyTypes)?.Invoke(product, null);
            Console.WriteLine(Label(type));
            foreach (PropertyInfo property in type.GetProperties().Where(p => p.CanRead && Label(p) != null))
                Console.WriteLine("  " + Label(property) + ": " + Show(property.GetValue(product)));
        }
        return 0;
    }

    static string Label(MemberInfo member)
    {
        return member.GetCustomAttribute<LabelAttribute>()?.Text;
    }

    // An option by its Label or its name; a number or yes/no as the host's dialog reads it.
    static object Parse(Type type, string text)
    {
        if (type.IsEnum)
        {
            FieldInfo option = type.GetFields(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(f => Label(f) == text);
            return option != null ? option.GetValue(null) : Enum.Parse(type, text);
        }
        return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    static string Show(object value)
    {
        if (value is Enum)
        {
            FieldInfo option = value.GetType().GetField(value.ToString());
            return (option != null ? Label(option) : null) ?? value.ToString();
        }
        return Convert.ToString(value, CultureInfo.InvariantCulture);
    }
}
