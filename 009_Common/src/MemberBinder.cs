using System;
using System.Globalization;
using System.Reflection;

internal sealed class MemberBinder : Binder
{
	private Type returnType;
	private Type[] genericArguments;
	private bool hasGenericArguments;

	public MemberBinder()
	{
	}

	public MemberBinder(Type returnType)
	{
		this.returnType = returnType;
	}

	public MemberBinder(Type returnType, Type[] genericArguments)
	{
		this.returnType = returnType;
		this.genericArguments = genericArguments;
		hasGenericArguments = genericArguments != null && genericArguments.Length != 0;
	}

	public override FieldInfo BindToField(BindingFlags bindingAttr, FieldInfo[] match, object value, CultureInfo culture)
	{
		FieldInfo[] fields = match;
		for (int i = 0; i < fields.Length; i++)
		{
			FieldInfo field = fields[i];
			if ((value == null) ? !field.FieldType.IsValueType : field.FieldType.Equals(value.GetType()))
			{
				return field;
			}
		}
		return null;
	}

	public override MethodBase BindToMethod(BindingFlags bindingAttr, MethodBase[] match, ref object[] args, ParameterModifier[] modifiers, CultureInfo culture, string[] names, out object state)
	{
		state = null;
		MethodBase[] methods = match;
		for (int i = 0; i < methods.Length; i++)
		{
			MethodBase method = methods[i];
			if (hasGenericArguments != method.IsGenericMethodDefinition)
			{
				continue;
			}
			if (hasGenericArguments)
			{
				try
				{
					method = ((MethodInfo)method).MakeGenericMethod(genericArguments);
				}
				catch (Exception)
				{
					continue;
				}
			}
			ParameterInfo[] parameters = method.GetParameters();
			if (MatchesArguments(parameters, args))
			{
				return method;
			}
		}
		return null;
	}

	public override object ChangeType(object value, Type type, CultureInfo culture)
	{
		try
		{
			return Convert.ChangeType(value, type);
		}
		catch (InvalidCastException)
		{
			return null;
		}
	}

	public override void ReorderArgumentArray(ref object[] args, object state)
	{
	}

	public override MethodBase SelectMethod(BindingFlags bindingAttr, MethodBase[] match, Type[] types, ParameterModifier[] modifiers)
	{
		for (int i = 0; i < match.Length; i++)
		{
			MethodBase method = match[i];
			if (hasGenericArguments != method.IsGenericMethodDefinition)
			{
				continue;
			}
			if (hasGenericArguments)
			{
				Type[] arguments = method.GetGenericArguments();
				if (arguments.Length != genericArguments.Length)
				{
					continue;
				}
			}
			if (method is MethodInfo)
			{
				MethodInfo info = (MethodInfo)method;
				if (hasGenericArguments)
				{
					try
					{
						method = info = info.MakeGenericMethod(genericArguments);
					}
					catch (Exception)
					{
						continue;
					}
				}
				if (returnType != null && !info.ReturnType.Equals(returnType))
				{
					continue;
				}
			}
			ParameterInfo[] parameters = method.GetParameters();
			if (!MatchesTypes(parameters, types))
			{
				continue;
			}
			return method;
		}
		return null;
	}

	public override PropertyInfo SelectProperty(BindingFlags bindingAttr, PropertyInfo[] match, Type returnType, Type[] indexes, ParameterModifier[] modifiers)
	{
		PropertyInfo[] properties = match;
		for (int i = 0; i < properties.Length; i++)
		{
			PropertyInfo property = properties[i];
			if ((returnType == null || property.PropertyType.Equals(returnType)) && MatchesTypes(property.GetIndexParameters(), indexes))
			{
				return property;
			}
		}
		return null;
	}

	private bool MatchesArguments(ParameterInfo[] parameters, object[] args)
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

	private static bool MatchesTypes(ParameterInfo[] parameters, Type[] types)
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
