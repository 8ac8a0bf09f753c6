using System;
using System.Reflection;
using System.Globalization;

internal sealed class TypeMatchBinder : System.Reflection.Binder
{
    private System.Type returnType;
    
    private System.Type[] genericArguments;
    
    private bool isGeneric;
    
    public TypeMatchBinder()
    {
    }
    
    public TypeMatchBinder(System.Type returnType)
    {
        this.returnType = returnType;
    }
    
    public TypeMatchBinder(System.Type returnType, System.Type[] genericArguments)
    {
        this.genericArguments = genericArguments;
        this.returnType = returnType;
        this.isGeneric = genericArguments != null && genericArguments.Length != 0;
    }
    
    public override System.Reflection.FieldInfo BindToField(System.Reflection.BindingFlags bindingAttr, System.Reflection.FieldInfo[] match, object value, System.Globalization.CultureInfo culture)
    {
        for (int i = 0; i < match.Length; i++)
        {
            System.Reflection.FieldInfo field = match[i];
            if ((value == null) ? !field.FieldType.IsValueType : field.FieldType.Equals(value.GetType()))
            {
                return field;
            }
        }
        return null;
    }
    
    public override System.Reflection.MethodBase BindToMethod(System.Reflection.BindingFlags bindingAttr, System.Reflection.MethodBase[] match, ref object[] args, System.Reflection.ParameterModifier[] modifiers, System.Globalization.CultureInfo culture, string[] names, out object state)
    {
        state = null;
        for (int i = 0; i < match.Length; i++)
        {
            System.Reflection.MethodBase method = match[i];
            if (this.isGeneric != method.IsGenericMethodDefinition)
            {
                continue;
            }
            if (this.isGeneric)
            {
                try
                {
                    method = ((System.Reflection.MethodInfo)method).MakeGenericMethod(this.genericArguments);
                }
                catch (System.Exception)
                {
                    continue;
                }
            }
            if (this.ParametersMatch(method.GetParameters(), args))
            {
                return method;
            }
        }
        return null;
    }
    
    public override object ChangeType(object value, System.Type type, System.Globalization.CultureInfo culture)
    {
        try
        {
            return System.Convert.ChangeType(value, type);
        }
        catch (System.InvalidCastException)
        {
            return null;
        }
    }
    
    public override void ReorderArgumentArray(ref object[] args, object state)
    {
    }
    
    public override System.Reflection.MethodBase SelectMethod(System.Reflection.BindingFlags bindingAttr, System.Reflection.MethodBase[] match, System.Type[] types, System.Reflection.ParameterModifier[] modifiers)
    {
        for (int i = 0; i < match.Length; i++)
        {
            System.Reflection.MethodBase method = match[i];
            if (this.isGeneric != method.IsGenericMethodDefinition)
            {
                continue;
            }
            if (this.isGeneric)
            {
                if (method.GetGenericArguments().Length != this.genericArguments.Length)
                {
                    continue;
                }
            }
            if (method is System.Reflection.MethodInfo)
            {
                System.Reflection.MethodInfo methodInfo = (System.Reflection.MethodInfo)method;
                if (this.isGeneric)
                {
                    try
                    {
                        method = methodInfo = methodInfo.MakeGenericMethod(this.genericArguments);
                    }
                    catch (System.Exception)
                    {
                        continue;
                    }
                }
                if (this.returnType != null)
                {
                    if (!methodInfo.ReturnType.Equals(this.returnType))
                    {
                        continue;
                    }
                }
            }
            System.Reflection.ParameterInfo[] parameters = method.GetParameters();
            if (!TypeMatchBinder.ParametersMatch(parameters, types))
            {
                continue;
            }
            return method;
        }
        return null;
    }
    
    public override System.Reflection.PropertyInfo SelectProperty(System.Reflection.BindingFlags bindingAttr, System.Reflection.PropertyInfo[] match, System.Type returnType, System.Type[] indexes, System.Reflection.ParameterModifier[] modifiers)
    {
        for (int i = 0; i < match.Length; i++)
        {
            System.Reflection.PropertyInfo property = match[i];
            bool matches = (returnType == null || property.PropertyType.Equals(returnType)) && TypeMatchBinder.ParametersMatch(property.GetIndexParameters(), indexes);
            if (matches)
            {
                return property;
            }
        }
        return null;
    }
    
    private bool ParametersMatch(System.Reflection.ParameterInfo[] parameters, object[] args)
    {
        if (parameters.Length != args.Length)
        {
            return false;
        }
        for (int i = 0; i < parameters.Length; i++)
        {
            if ((args[i] == null) ? parameters[i].ParameterType.IsValueType : !parameters[i].ParameterType.Equals(args[i].GetType()))
            {
                return false;
            }
        }
        return true;
    }
    
    private static bool ParametersMatch(System.Reflection.ParameterInfo[] parameters, System.Type[] types)
    {
        if (parameters.Length != types.Length)
        {
            return false;
        }
        for (int i = 0; i < parameters.Length; i++)
        {
            if (!parameters[i].ParameterType.Equals(types[i]))
            {
                return false;
            }
        }
        return true;
    }
}
