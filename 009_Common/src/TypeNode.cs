using System.Text;

internal class TypeNode : BaseNode
{
	private Token qualifier;
	private string displayName;
	public TypeNode[] Children;

	public virtual Level Kind
	{
		get
		{
			return Level.Plain;
		}
	}

	public bool HasItems
	{
		get
		{
			return Children != null && Children.Length != 0;
		}
	}

	public virtual bool IsWrapper
	{
		get
		{
			return false;
		}
	}

	public virtual bool IsRepeated
	{
		get
		{
			return false;
		}
	}

	public virtual bool IsList
	{
		get
		{
			return false;
		}
	}

	public virtual bool IsSuffixed
	{
		get
		{
			return false;
		}
	}

	public virtual bool IsTagged
	{
		get
		{
			return false;
		}
	}

	public virtual bool IsPrefixed
	{
		get
		{
			return false;
		}
	}

	public virtual bool IsIndexed
	{
		get
		{
			return false;
		}
	}

	public virtual Token Qualifier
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

	public override string BaseText
	{
		get
		{
			return base.BaseText;
		}
	}

	public virtual string DisplayName
	{
		get
		{
			if (displayName == null)
			{
				if (Qualifier == null)
				{
					displayName = base.BaseText;
				}
				else
				{
					displayName = base.BaseText + StringTable.Get("", 58471) + Qualifier.Text;
				}
			}
			return displayName;
		}
	}

	public TypeNode()
	{
	}

	public TypeNode(string text) : base(text)
	{
	}

	protected string JoinChildren(TypeNode[] items)
	{
		StringBuilder builder = new StringBuilder();
		builder.Append(StringTable.Get("", 62150));
		for (int i = 0; i < items.Length; i++)
		{
			TypeNode item = items[i];
			if (i > 0)
			{
				builder.Append(StringTable.Get("", 59488));
			}
			builder.Append(StringTable.Get("", 62150));
			if (item != null)
			{
				builder.Append(item.DisplayName);
			}
			builder.Append(StringTable.Get("", 61379));
		}
		builder.Append(StringTable.Get("", 61379));
		return builder.ToString();
	}
}

internal abstract class WrapperNode : TypeNode
{
	private TypeNode inner;

	public TypeNode Inner
	{
		get
		{
			return inner;
		}
		set
		{
			inner = value;
		}
	}

	public override string BaseText
	{
		get
		{
			return Inner?.BaseText;
		}
	}

	public override bool IsWrapper
	{
		get
		{
			return true;
		}
	}

	public override string DisplayName
	{
		get
		{
			if (Qualifier == null)
			{
				return BaseText;
			}
			return BaseText + StringTable.Get("", 59631) + Qualifier.Text;
		}
	}

	public override Token Qualifier
	{
		get
		{
			return Inner?.Qualifier;
		}
		set
		{
			Inner.Qualifier = value;
		}
	}

	internal WrapperNode(TypeNode inner)
	{
		Inner = inner;
	}
}

internal sealed class RepeatNode : WrapperNode
{
	private int depth;
	private string suffix;

	public int Depth
	{
		get
		{
			return depth;
		}
	}

	public override Level Kind
	{
		get
		{
			return Level.Repeat;
		}
	}

	public override bool IsRepeated
	{
		get
		{
			return true;
		}
	}

	public RepeatNode(TypeNode inner, int depth) : base(inner)
	{
		this.depth = depth;
	}

	public override string BaseText
	{
		get
		{
			return string.Concat(base.BaseText, GetSuffix());
		}
	}

	private string GetSuffix()
	{
		if (suffix == null)
		{
			StringBuilder builder = new StringBuilder();
			builder.Append(StringTable.Get("", 59035));
			for (int i = 0; i < depth; i++)
			{
				if (i < depth - 1)
				{
					builder.Append(StringTable.Get("", 60848));
				}
			}
			builder.Append(StringTable.Get("", 62118));
			suffix = builder.ToString();
		}
		return suffix;
	}
}

internal class TaggedNode : TypeNode
{
	private object payload;
	private int tag;

	public object Payload
	{
		get
		{
			return payload;
		}
		set
		{
			payload = value;
		}
	}

	public int Tag
	{
		get
		{
			return tag;
		}
		set
		{
			tag = value;
		}
	}

	public override Level Kind
	{
		get
		{
			return Level.Tagged;
		}
	}

	public override bool IsTagged
	{
		get
		{
			return true;
		}
	}

	public TaggedNode(string text) : base(text)
	{
	}
}

internal sealed class ListNode : WrapperNode
{
	private string itemsText;
	public TypeNode[] Items;

	public override Level Kind
	{
		get
		{
			return Level.List;
		}
	}

	public override bool IsList
	{
		get
		{
			return true;
		}
	}

	public bool HasItems2
	{
		get
		{
			return Items != null && Items.Length != 0;
		}
	}

	public ListNode(TypeNode inner) : base(inner)
	{
	}

	public override string BaseText
	{
		get
		{
			return string.Concat(base.BaseText, GetItemsText());
		}
	}

	private string GetItemsText()
	{
		if (itemsText == null)
		{
			itemsText = HasItems2 ? JoinChildren(Items) : "";
		}
		return itemsText;
	}
}

internal sealed class SuffixNode : WrapperNode
{
	public override Level Kind
	{
		get
		{
			return Level.Suffix;
		}
	}

	public override bool IsSuffixed
	{
		get
		{
			return true;
		}
	}

	public SuffixNode(TypeNode inner) : base(inner)
	{
	}

	public override string BaseText
	{
		get
		{
			return string.Concat(base.BaseText, StringTable.Get("", 61083));
		}
	}
}

internal sealed class PrefixNode : WrapperNode
{
	public PrefixNode(TypeNode inner) : base(inner)
	{
	}

	public override Level Kind
	{
		get
		{
			return Level.Prefix;
		}
	}

	public override bool IsPrefixed
	{
		get
		{
			return true;
		}
	}

	public override string BaseText
	{
		get
		{
			return string.Concat(base.BaseText, StringTable.Get("", 62889));
		}
	}
}

internal class IndexNode : TypeNode
{
	private int index;

	public int Index
	{
		get
		{
			return index;
		}
		set
		{
			index = value;
		}
	}

	public IndexNode(int index)
	{
		Index = index;
	}

	public override bool IsIndexed
	{
		get
		{
			return true;
		}
	}
}
