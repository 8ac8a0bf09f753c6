using System.Diagnostics;

internal class BaseNode
{
	private string text;
	public TypeNode Parent;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int packed;

	public int Packed
	{
		get
		{
			return packed;
		}
		set
		{
			packed = value;
		}
	}

	public int Category
	{
		get
		{
			return Packed >> 24;
		}
	}

	public int Value
	{
		get
		{
			return Packed & 16777215;
		}
	}

	public virtual string BaseText
	{
		get
		{
			return text;
		}
		set
		{
			text = value;
		}
	}

	public BaseNode()
	{
		text = "";
	}

	public BaseNode(string text)
	{
		this.text = text;
	}
}

internal class ModifiableNode : BaseNode
{
	public Stage flags;
	public TypeNode[] Prefixes;
	public TypeNode[] Suffixes;
	public TypeNode Modifier;

	public bool IsNullable
	{
		get
		{
			return (flags & Stage.Nullable) == Stage.Nullable;
		}
		set
		{
			if (value)
			{
				flags |= Stage.Nullable;
			}
			else
			{
				flags &= ~Stage.Nullable;
			}
		}
	}

	public bool IsReference
	{
		get
		{
			return (flags & Stage.Reference) == Stage.Reference;
		}
		set
		{
			if (value)
			{
				flags |= Stage.Reference;
			}
			else
			{
				flags &= ~Stage.Reference;
			}
		}
	}

	public ModifiableNode(string text) : base(text)
	{
	}
}

internal class Token
{
	private string text;

	public string Text
	{
		get
		{
			return text;
		}
	}

	public Token(string text)
	{
		this.text = text;
	}
}

internal class Signature
{
	public Option Reference;
	public int Start;
	public int Count;
	public int Offset;
	public int Size;
	public TypeNode Node;
	public int Rank;

	public Signature()
	{
	}
}
