using System;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Text;

internal sealed class ReflectionBinder : Binder
{
	private Type returnType;

	private Type[] genericArguments;

	private bool hasGenericArguments;

	public ReflectionBinder()
	{
	}

	public ReflectionBinder(Type type)
	{
		returnType = type;
	}

	public ReflectionBinder(Type type, Type[] typeArgs)
	{
		returnType = type;
		genericArguments = typeArgs;
		hasGenericArguments = typeArgs != null && typeArgs.Length != 0;
	}

	public override FieldInfo BindToField(BindingFlags bindingAttr, FieldInfo[] match, object value, CultureInfo culture)
	{
		foreach (FieldInfo field in match)
		{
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
		foreach (MethodBase method in match)
		{
			if (hasGenericArguments != method.IsGenericMethodDefinition)
			{
				continue;
			}
			MethodBase candidate = method;
			if (hasGenericArguments)
			{
				try
				{
					candidate = ((MethodInfo)method).MakeGenericMethod(genericArguments);
				}
				catch (Exception)
				{
					continue;
				}
			}
			if (ParametersMatch(candidate.GetParameters(), args))
			{
				return candidate;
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
			if (hasGenericArguments && method.GetGenericArguments().Length != genericArguments.Length)
			{
				continue;
			}
			MethodInfo methodInfo = method as MethodInfo;
			if (methodInfo != null)
			{
				if (hasGenericArguments)
				{
					try
					{
						method = methodInfo = methodInfo.MakeGenericMethod(genericArguments);
					}
					catch (Exception)
					{
						continue;
					}
				}
				if (returnType != null && !methodInfo.ReturnType.Equals(returnType))
				{
					continue;
				}
			}
			if (!ParametersMatch(method.GetParameters(), types))
			{
				continue;
			}
			return method;
		}
		return null;
	}

	public override PropertyInfo SelectProperty(BindingFlags bindingAttr, PropertyInfo[] match, Type returnType, Type[] indexes, ParameterModifier[] modifiers)
	{
		foreach (PropertyInfo property in match)
		{
			if ((returnType == null || property.PropertyType.Equals(returnType)) && ParametersMatch(property.GetIndexParameters(), indexes))
			{
				return property;
			}
		}
		return null;
	}

	private bool ParametersMatch(ParameterInfo[] parameters, object[] args)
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

	private static bool ParametersMatch(ParameterInfo[] parameters, Type[] types)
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
internal sealed class RepeatNode : WrapperNode
{
	private int depth;

	private string suffix;

	public int GetDepth()
	{
		int result = depth;
		return result;
	}

	public override int Kind => 4;

	public override bool IsRepeating => true;

	public RepeatNode(Node exceptionProducingExpression, int elementCount)
		: base(exceptionProducingExpression)
	{
		depth = elementCount;
	}

	public override string Text => base.Text + BuildSuffix();

	private string BuildSuffix()
	{
		if (suffix == null)
		{
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append(StringDecoder.ban("", 59035));
			for (int i = 0; i < depth; i++)
			{
				if (i < depth - 1)
				{
					stringBuilder.Append(StringDecoder.ban("", 60848));
				}
			}
			stringBuilder.Append(StringDecoder.ban("", 62118));
			suffix = stringBuilder.ToString();
		}
		return suffix;
	}
}
internal sealed class ValueNode : Node
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private object payload;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int count;

	public object GetPayload()
	{
		return payload;
	}

	public void SetPayload(object value)
	{
		payload = value;
	}

	public int GetCount()
	{
		return count;
	}

	public void SetCount(int value)
	{
		count = value;
	}

	public override int Kind => 1;

	public override bool IsValue => true;

	public ValueNode(string comments)
		: base(comments)
	{
	}
}
internal sealed class ListNode : WrapperNode
{
	private string elementsText;

	public Node[] Elements;

	public override int Kind => 2;

	public override bool IsList => true;

	public bool HasElements()
	{
		return Elements != null && Elements.Length != 0;
	}

	public ListNode(Node exceptionProducingExpression)
		: base(exceptionProducingExpression)
	{
	}

	public override string Text => base.Text + BuildElementsText();

	private string BuildElementsText()
	{
		if (elementsText == null)
		{
			elementsText = (HasElements() ? JoinChildNames(Elements) : "");
		}
		return elementsText;
	}
}
internal sealed class SuffixNode : WrapperNode
{
	public override int Kind => 5;

	public override bool HasSuffix => true;

	public SuffixNode(Node exceptionProducingExpression)
		: base(exceptionProducingExpression)
	{
	}

	public override string Text => base.Text + StringDecoder.ban("", 61083);
}
internal sealed class OptionalNode : WrapperNode
{
	public override int Kind => 3;

	public override bool IsOptional => true;

	public OptionalNode(Node exceptionProducingExpression)
		: base(exceptionProducingExpression)
	{
	}

	public override string Text => base.Text + StringDecoder.ban("", 62889);
}
internal abstract class WrapperNode : Node
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Node inner;

	public Node GetInner()
	{
		return inner;
	}

	public void SetInner(Node value)
	{
		inner = value;
	}

	public override string Text => GetInner()?.Text;

	public override bool IsWrapper => true;

	public override string QualifiedText
	{
		get
		{
			if (Qualifier != null)
			{
				return Text + StringDecoder.ban("", 59631) + Qualifier.GetText();
			}
			return Text;
		}
	}

	public override Label2 Qualifier
	{
		get
		{
			return GetInner()?.Qualifier;
		}
		set
		{
			GetInner().Qualifier = value;
		}
	}

	internal WrapperNode(Node exceptionProducingExpression)
	{
		SetInner(exceptionProducingExpression);
	}
}
internal sealed class CountNode : Node
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int count;

	public int GetCount()
	{
		return count;
	}

	public void SetCount(int value)
	{
		count = value;
	}

	public CountNode(int occurrences)
	{
		SetCount(occurrences);
	}

	public override bool IsCounted => true;
}
internal class Node : FieldRef
{
	private Label2 qualifier;

	private string qualifiedText;

	public Node[] Children;

	public virtual int Kind => 0;

	public bool HasChildren()
	{
		return Children != null && Children.Length != 0;
	}

	public virtual bool IsWrapper => false;

	public virtual bool IsRepeating => false;

	public virtual bool IsList => false;

	public virtual bool HasSuffix => false;

	public virtual bool IsValue => false;

	public virtual bool IsOptional => false;

	public virtual bool IsCounted => false;

	public virtual Label2 Qualifier
	{
		get
		{
			return qualifier;
		}
		set
		{
			qualifier = value;
		}
	}

	public override string Text => base.Text;

	public virtual string QualifiedText
	{
		get
		{
			if (qualifiedText == null)
			{
				if (Qualifier == null)
				{
					qualifiedText = base.Text;
				}
				else
				{
					qualifiedText = base.Text + StringDecoder.ban("", 58471) + Qualifier.GetText();
				}
			}
			return qualifiedText;
		}
	}

	public Node()
	{
	}

	public Node(string comments)
		: base(comments)
	{
	}

	protected string JoinChildNames(Node[] expressions)
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Append(StringDecoder.ban("", 62150));
		for (int num = 0; num < expressions.Length; num++)
		{
			Node node = expressions[num];
			if (num > 0)
			{
				stringBuilder.Append(StringDecoder.ban("", 59488));
			}
			stringBuilder.Append(StringDecoder.ban("", 62150));
			if (node != null)
			{
				stringBuilder.Append(node.QualifiedText);
			}
			stringBuilder.Append(StringDecoder.ban("", 61379));
		}
		stringBuilder.Append(StringDecoder.ban("", 61379));
		string result = stringBuilder.ToString();
		return result;
	}
}
internal sealed class Label2
{
	private string text;

	public string GetText()
	{
		string result = text;
		return result;
	}

	public Label2(string valueString)
	{
		text = valueString;
	}
}
