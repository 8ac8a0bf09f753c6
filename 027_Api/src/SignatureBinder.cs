using System;
using System.Linq;

internal sealed class SignatureBinder : System.Reflection.Binder {
    private Type returnType = null;

    private Type[] typeArguments = null;

    private bool isGenericBinding;


    /// <summary>constructor</summary> 
    public SignatureBinder() : base() {
    }


    /// <summary>constructor</summary> 
    public SignatureBinder(Type type) : base() {
        this.returnType = type;
    }


    /// <summary>constructor</summary> 
    public SignatureBinder(Type type, Type[] argumentTypes) : base() {
        this.returnType = type;
        this.typeArguments = argumentTypes;
        this.isGenericBinding = (argumentTypes is object) && (argumentTypes.Length > 0);
    }


    /// <summary>Bind to field</summary> 
    public override System.Reflection.FieldInfo BindToField(System.Reflection.BindingFlags bindingAttr, System.Reflection.FieldInfo[] match, object value, System.Globalization.CultureInfo culture) {
        int index;
        System.Reflection.FieldInfo[] candidates;
        System.Reflection.FieldInfo field;
        bool equalsType;

        candidates = match;
        for (index = 0; (index < candidates.Length); index += 1) {
            field = candidates[index];
            equalsType = (value == null) ? !field.FieldType.IsValueType : field.FieldType.Equals(value.GetType());
            if (equalsType) {
                return field;
            }
        }

        return null;
    }


    /// <summary>Bind to method</summary> 
    public override System.Reflection.MethodBase BindToMethod(System.Reflection.BindingFlags bindingFlags, System.Reflection.MethodBase[] match, ref object[] args, System.Reflection.ParameterModifier[] modifiers, System.Globalization.CultureInfo culture, string[] names, out object state) {
        int index;
        System.Reflection.MethodBase method;
        bool isGeneric;
        System.Reflection.ParameterInfo[] parameters;
        bool equalsLength;
        state = null;

        for (index = 0; (index < match.Length); index += 1) {
            method = match[index];
            isGeneric = (this.isGenericBinding == method.IsGenericMethodDefinition);
            if ((isGeneric)) {
                if ((this.isGenericBinding)) {
                    try {
                        method = ((System.Reflection.MethodInfo)method).MakeGenericMethod(this.typeArguments);
                    } catch (Exception) {
                        continue;
                    }
                }

                parameters = method.GetParameters();
                equalsLength = this.ParametersMatch(parameters, args);
                if ((equalsLength)) {
                    return method;
                }
            }
        }

        return null;
    }


    /// <summary>Change type</summary> 
    public override object ChangeType(object value, Type type, System.Globalization.CultureInfo culture) {
        try {
            object result = System.Convert.ChangeType(value, type);
            return result;
        } catch (System.InvalidCastException) {
            return null;
        }
    }


    /// <summary>Reorder arguments</summary> 
    public override void ReorderArgumentArray(ref object[] args, object state) {
    }


    /// <summary>Select method</summary> 
    public override System.Reflection.MethodBase SelectMethod(System.Reflection.BindingFlags bindingAttr, System.Reflection.MethodBase[] match, Type[] types, System.Reflection.ParameterModifier[] modifiers) {
        int index;
        System.Reflection.MethodBase method;
        bool isGeneric;
        Type[] genericArguments;
        bool equalsGenericLength;
        bool isMethodInfo;
        System.Reflection.MethodInfo methodInfo;
        System.Reflection.ParameterInfo[] parameters;
        bool equalsLength;

        bool result = false;
        for (index = 0; (index < match.Length); index += 1) {
            method = match[index];
            isGeneric = (this.isGenericBinding == method.IsGenericMethodDefinition);
            if ((isGeneric)) {
                if ((this.isGenericBinding)) {
                    genericArguments = method.GetGenericArguments();
                    equalsGenericLength = (genericArguments.Length == this.typeArguments.Length);
                    if ((equalsGenericLength == false)) {
                        continue;
                    }
                }

                isMethodInfo = (method is System.Reflection.MethodInfo);
                if ((isMethodInfo)) {
                    methodInfo = (System.Reflection.MethodInfo)method;

                    if ((this.isGenericBinding)) {
                        try {
                            method = methodInfo = methodInfo.MakeGenericMethod(this.typeArguments);
                        } catch (Exception) {
                            continue;
                        }
                    }

                    result = (returnType is object);
                    if ((result)) {
                        result = methodInfo.ReturnType.Equals(this.returnType);
                        if ((result == false)) {
                            continue;
                        }
                    }
                }

                parameters = method.GetParameters();
                equalsLength = ParametersMatch(parameters, types);
                if ((equalsLength)) {
                    return method;
                }
            }
        }

        return null;
    }


    /// <summary>Select property</summary> 
    public override System.Reflection.PropertyInfo SelectProperty(System.Reflection.BindingFlags bindingAttr, System.Reflection.PropertyInfo[] match, Type returnType, Type[] indexes, System.Reflection.ParameterModifier[] modifiers) {
        int index;
        System.Reflection.PropertyInfo[] candidates;
        System.Reflection.PropertyInfo property;
        bool equalsReturnType;

        candidates = match;
        for (index = 0; (index < candidates.Length); index += 1) {
            property = candidates[index];
            equalsReturnType = (returnType == null) || property.PropertyType.Equals(returnType);
            if (equalsReturnType) {
                bool equalsLength = ParametersMatch(property.GetIndexParameters(), indexes);
                if ((equalsLength)) {
                    return property;
                }
            }
        }

        return null;
    }


    /// <summary>Matches parameters from runtime values</summary> 
    private bool ParametersMatch(System.Reflection.ParameterInfo[] parameters, object[] values) {
        if (parameters.Length != values.Length) {
            return false;
        }

        bool result = true;
        for (int index = 0; index < parameters.Length; index += 1) {
            bool isEqual = (values[index] == null) ? !parameters[index].ParameterType.IsValueType : parameters[index].ParameterType.Equals(values[index].GetType());
            if (isEqual == false) {
                result = false;
                break;
            }
        }

        return result;
    }


    /// <summary>Matches parameters from object types</summary> 
    private static bool ParametersMatch(System.Reflection.ParameterInfo[] parameters, Type[] types) {
        if (parameters.Length != types.Length) {
            return false;
        }

        bool result = true;
        for (int index = 0; index < parameters.Length; index += 1) {
            bool isEqual = parameters[index].ParameterType.Equals(types[index]);
            if (isEqual == false) {
                result = false;
                break;
            }
        }

        return result;
    }
}
