using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Dorvodor.Registration.Api;
using ComTypes = System.Runtime.InteropServices.ComTypes;

internal sealed partial class ActivationForm : BaseDialog
{
	private char maskCharacter;

	private bool isBusy;

	private IContainer components;

	private Label firstIdLabel;

	private TextBox firstIdTextBox;

	private Label secondIdLabel;

	private TextBox secondIdTextBox;

	private Label titleLabel;

	private Label instructionLabel;

	private Button nextButton;

	private LinkLabel firstIdLinkLabel;

	private SpinnerControl spinner;

	private Label stepLabel;

	private LinkLabel stepOneLinkLabel;

	private LinkLabel stepTwoLinkLabel;

	private ToolTip toolTip;

	private Button helpButton;

	private TextBox clientCodeTextBox;

	private void InitializeComponent()
	{
		this.components = Holder353.cpr();
		this.firstIdLabel = Holder196.cdp();
		this.firstIdTextBox = Holder354.cpt();
		this.secondIdLabel = Holder196.cdp();
		this.secondIdTextBox = Holder354.cpt();
		this.titleLabel = Holder196.cdp();
		this.instructionLabel = Holder196.cdp();
		this.nextButton = Holder286.ckn();
		this.firstIdLinkLabel = Holder355.cpv();
		this.spinner = Holder287.ckp();
		this.stepLabel = Holder196.cdp();
		this.stepOneLinkLabel = Holder355.cpv();
		this.stepTwoLinkLabel = Holder355.cpv();
		this.toolTip = Holder356.cpx(this.components);
		this.helpButton = Holder286.ckn();
		this.clientCodeTextBox = Holder354.cpt();
		Holder171.cbr(this);
		Holder204.cef(this.OkButton, EmbeddedResources.GetInt32Value(13));
		Holder191.cdf(this.OkButton, StringTableLoader.LookupString(28644));
		Holder199.cdv(this.OkButton, new EventHandler(this.OnConfirmClick));
		Holder291.ckx(this.firstIdLabel, EmbeddedResources.GetInt32Value(2) != 0);
		Holder200.cdx(this.firstIdLabel, new Point(EmbeddedResources.GetInt32Value(56), EmbeddedResources.GetInt32Value(57)));
		Holder202.ceb(this.firstIdLabel, StringTableLoader.LookupString(28654));
		Holder203.ced(this.firstIdLabel, new Size(EmbeddedResources.GetInt32Value(58), EmbeddedResources.GetInt32Value(46)));
		Holder204.cef(this.firstIdLabel, EmbeddedResources.GetInt32Value(59));
		Holder191.cdf(this.firstIdLabel, StringTableLoader.LookupString(28649));
		Holder200.cdx(this.firstIdTextBox, new Point(EmbeddedResources.GetInt32Value(60), EmbeddedResources.GetInt32Value(61)));
		Holder202.ceb(this.firstIdTextBox, StringTableLoader.LookupString(28670));
		Holder203.ced(this.firstIdTextBox, new Size(EmbeddedResources.GetInt32Value(62), EmbeddedResources.GetInt32Value(35)));
		Holder204.cef(this.firstIdTextBox, EmbeddedResources.GetInt32Value(2));
		Holder357.cpz(this.firstIdTextBox, new EventHandler(this.OnInputChanged));
		Holder291.ckx(this.secondIdLabel, EmbeddedResources.GetInt32Value(2) != 0);
		Holder200.cdx(this.secondIdLabel, new Point(EmbeddedResources.GetInt32Value(56), EmbeddedResources.GetInt32Value(63)));
		Holder202.ceb(this.secondIdLabel, StringTableLoader.LookupString(28558));
		Holder203.ced(this.secondIdLabel, new Size(EmbeddedResources.GetInt32Value(64), EmbeddedResources.GetInt32Value(46)));
		Holder204.cef(this.secondIdLabel, EmbeddedResources.GetInt32Value(39));
		Holder191.cdf(this.secondIdLabel, StringTableLoader.LookupString(28553));
		Holder200.cdx(this.secondIdTextBox, new Point(EmbeddedResources.GetInt32Value(60), EmbeddedResources.GetInt32Value(65)));
		Holder202.ceb(this.secondIdTextBox, StringTableLoader.LookupString(28574));
		Holder349.cpj(this.secondIdTextBox, (char)EmbeddedResources.GetInt32Value(54));
		Holder203.ced(this.secondIdTextBox, new Size(EmbeddedResources.GetInt32Value(66), EmbeddedResources.GetInt32Value(35)));
		Holder204.cef(this.secondIdTextBox, EmbeddedResources.GetInt32Value(3));
		Holder357.cpz(this.secondIdTextBox, new EventHandler(this.OnInputChanged));
		Holder291.ckx(this.titleLabel, EmbeddedResources.GetInt32Value(2) != 0);
		Holder256.cif(this.titleLabel, Holder289.ckt(StringTableLoader.LookupString(28590), EmbeddedResources.GetSingleValue(3), (FontStyle)EmbeddedResources.GetInt32Value(1), (GraphicsUnit)EmbeddedResources.GetInt32Value(11), (byte)EmbeddedResources.GetInt32Value(1)));
		Holder200.cdx(this.titleLabel, new Point(EmbeddedResources.GetInt32Value(51), EmbeddedResources.GetInt32Value(7)));
		Holder202.ceb(this.titleLabel, StringTableLoader.LookupString(28603));
		Holder203.ced(this.titleLabel, new Size(EmbeddedResources.GetInt32Value(67), EmbeddedResources.GetInt32Value(46)));
		Holder204.cef(this.titleLabel, EmbeddedResources.GetInt32Value(68));
		Holder191.cdf(this.titleLabel, StringTableLoader.LookupString(28247));
		Holder228.cgb(this.instructionLabel, Holder358.cqb());
		Holder359.cqd(this.instructionLabel, EmbeddedResources.GetInt32Value(1) != 0);
		Holder361.cqh(this.instructionLabel, Holder360.cqf());
		Holder200.cdx(this.instructionLabel, new Point(EmbeddedResources.GetInt32Value(60), EmbeddedResources.GetInt32Value(69)));
		Holder202.ceb(this.instructionLabel, StringTableLoader.LookupString(28165));
		Holder203.ced(this.instructionLabel, new Size(EmbeddedResources.GetInt32Value(62), EmbeddedResources.GetInt32Value(70)));
		Holder204.cef(this.instructionLabel, EmbeddedResources.GetInt32Value(71));
		Holder257.cih(this.instructionLabel, (ContentAlignment)EmbeddedResources.GetInt32Value(4));
		Holder288.ckr(this.nextButton, (AnchorStyles)EmbeddedResources.GetInt32Value(26));
		Holder200.cdx(this.nextButton, new Point(EmbeddedResources.GetInt32Value(42), EmbeddedResources.GetInt32Value(43)));
		Holder202.ceb(this.nextButton, StringTableLoader.LookupString(28176));
		Holder203.ced(this.nextButton, new Size(EmbeddedResources.GetInt32Value(44), EmbeddedResources.GetInt32Value(32)));
		Holder204.cef(this.nextButton, EmbeddedResources.GetInt32Value(12));
		Holder191.cdf(this.nextButton, StringTableLoader.LookupString(28197));
		Holder290.ckv(this.nextButton, EmbeddedResources.GetInt32Value(2) != 0);
		Holder199.cdv(this.nextButton, new EventHandler(this.OnNextClick));
		Holder291.ckx(this.firstIdLinkLabel, EmbeddedResources.GetInt32Value(2) != 0);
		Holder200.cdx(this.firstIdLinkLabel, new Point(EmbeddedResources.GetInt32Value(56), EmbeddedResources.GetInt32Value(72)));
		Holder202.ceb(this.firstIdLinkLabel, StringTableLoader.LookupString(28206));
		Holder203.ced(this.firstIdLinkLabel, new Size(EmbeddedResources.GetInt32Value(73), EmbeddedResources.GetInt32Value(46)));
		Holder204.cef(this.firstIdLinkLabel, EmbeddedResources.GetInt32Value(74));
		Holder362.cqj(this.firstIdLinkLabel, EmbeddedResources.GetInt32Value(2) != 0);
		Holder191.cdf(this.firstIdLinkLabel, StringTableLoader.LookupString(28217));
		Holder363.cql(this.firstIdLinkLabel, new LinkLabelLinkClickedEventHandler(this.OnInputChanged));
		Holder200.cdx(this.spinner, new Point(EmbeddedResources.GetInt32Value(60), EmbeddedResources.GetInt32Value(75)));
		Holder202.ceb(this.spinner, StringTableLoader.LookupString(28369));
		Holder203.ced(this.spinner, new Size(EmbeddedResources.GetInt32Value(76), EmbeddedResources.GetInt32Value(76)));
		Holder204.cef(this.spinner, EmbeddedResources.GetInt32Value(5));
		Holder292.ckz(this.spinner, EmbeddedResources.GetInt32Value(1) != 0);
		Holder191.cdf(this.spinner, StringTableLoader.LookupString(28369));
		Holder200.cdx(this.stepLabel, new Point(EmbeddedResources.GetInt32Value(77), EmbeddedResources.GetInt32Value(75)));
		Holder202.ceb(this.stepLabel, StringTableLoader.LookupString(28395));
		Holder203.ced(this.stepLabel, new Size(EmbeddedResources.GetInt32Value(78), EmbeddedResources.GetInt32Value(76)));
		Holder204.cef(this.stepLabel, EmbeddedResources.GetInt32Value(15));
		Holder191.cdf(this.stepLabel, StringTableLoader.LookupString(28295));
		Holder257.cih(this.stepLabel, (ContentAlignment)EmbeddedResources.GetInt32Value(4));
		Holder200.cdx(this.stepOneLinkLabel, new Point(EmbeddedResources.GetInt32Value(79), EmbeddedResources.GetInt32Value(57)));
		Holder202.ceb(this.stepOneLinkLabel, StringTableLoader.LookupString(28310));
		Holder203.ced(this.stepOneLinkLabel, new Size(EmbeddedResources.GetInt32Value(80), EmbeddedResources.GetInt32Value(46)));
		Holder204.cef(this.stepOneLinkLabel, EmbeddedResources.GetInt32Value(5));
		Holder362.cqj(this.stepOneLinkLabel, EmbeddedResources.GetInt32Value(2) != 0);
		Holder191.cdf(this.stepOneLinkLabel, StringTableLoader.LookupString(28334));
		Holder257.cih(this.stepOneLinkLabel, (ContentAlignment)EmbeddedResources.GetInt32Value(13));
		Holder363.cql(this.stepOneLinkLabel, new LinkLabelLinkClickedEventHandler(this.OnNextClick));
		Holder200.cdx(this.stepTwoLinkLabel, new Point(EmbeddedResources.GetInt32Value(81), EmbeddedResources.GetInt32Value(63)));
		Holder202.ceb(this.stepTwoLinkLabel, StringTableLoader.LookupString(28342));
		Holder203.ced(this.stepTwoLinkLabel, new Size(EmbeddedResources.GetInt32Value(82), EmbeddedResources.GetInt32Value(46)));
		Holder204.cef(this.stepTwoLinkLabel, EmbeddedResources.GetInt32Value(15));
		Holder362.cqj(this.stepTwoLinkLabel, EmbeddedResources.GetInt32Value(2) != 0);
		Holder191.cdf(this.stepTwoLinkLabel, StringTableLoader.LookupString(28334));
		Holder257.cih(this.stepTwoLinkLabel, (ContentAlignment)EmbeddedResources.GetInt32Value(13));
		Holder363.cql(this.stepTwoLinkLabel, new LinkLabelLinkClickedEventHandler(this.OnConfirmClick));
		Holder351.cpn(this.helpButton, Holder352.cpp());
		Holder364.cqn(this.helpButton, (ImageLayout)EmbeddedResources.GetInt32Value(11));
		Holder366.cqr(Holder365.cqp(this.helpButton), EmbeddedResources.GetInt32Value(1));
		Holder367.cqt(this.helpButton, (FlatStyle)EmbeddedResources.GetInt32Value(1));
		Holder200.cdx(this.helpButton, new Point(EmbeddedResources.GetInt32Value(83), EmbeddedResources.GetInt32Value(65)));
		Holder202.ceb(this.helpButton, StringTableLoader.LookupString(26958));
		Holder203.ced(this.helpButton, new Size(EmbeddedResources.GetInt32Value(35), EmbeddedResources.GetInt32Value(35)));
		Holder204.cef(this.helpButton, EmbeddedResources.GetInt32Value(11));
		Holder290.ckv(this.helpButton, EmbeddedResources.GetInt32Value(2) != 0);
		Holder199.cdv(this.helpButton, new EventHandler(this.OnHelpClick));
		Holder368.cqv(this.helpButton, new EventHandler(this.OnHelpMouseEnter));
		Holder369.cqx(this.helpButton, new EventHandler(this.OnHelpMouseLeave));
		Holder288.ckr(this.clientCodeTextBox, (AnchorStyles)EmbeddedResources.GetInt32Value(29));
		Holder370.cqz(this.clientCodeTextBox, (BorderStyle)EmbeddedResources.GetInt32Value(1));
		Holder361.cqh(this.clientCodeTextBox, Holder371.crb());
		Holder200.cdx(this.clientCodeTextBox, new Point(EmbeddedResources.GetInt32Value(42), EmbeddedResources.GetInt32Value(84)));
		Holder202.ceb(this.clientCodeTextBox, StringTableLoader.LookupString(26961));
		Holder372.crd(this.clientCodeTextBox, EmbeddedResources.GetInt32Value(2) != 0);
		Holder203.ced(this.clientCodeTextBox, new Size(EmbeddedResources.GetInt32Value(85), EmbeddedResources.GetInt32Value(46)));
		Holder204.cef(this.clientCodeTextBox, EmbeddedResources.GetInt32Value(21));
		Holder292.ckz(this.clientCodeTextBox, EmbeddedResources.GetInt32Value(1) != 0);
		Holder191.cdf(this.clientCodeTextBox, StringTableLoader.LookupString(26989));
		Holder373.crf(this.clientCodeTextBox, (HorizontalAlignment)EmbeddedResources.GetInt32Value(2));
		Holder173.cbv(this, new SizeF(EmbeddedResources.GetSingleValue(0), EmbeddedResources.GetSingleValue(0)));
		Holder174.cbx(this, new Size(EmbeddedResources.GetInt32Value(18), EmbeddedResources.GetInt32Value(19)));
		Holder206.cej(Holder205.ceh(this), this.clientCodeTextBox);
		Holder206.cej(Holder205.ceh(this), this.helpButton);
		Holder206.cej(Holder205.ceh(this), this.stepTwoLinkLabel);
		Holder206.cej(Holder205.ceh(this), this.stepOneLinkLabel);
		Holder206.cej(Holder205.ceh(this), this.stepLabel);
		Holder206.cej(Holder205.ceh(this), this.spinner);
		Holder206.cej(Holder205.ceh(this), this.firstIdLinkLabel);
		Holder206.cej(Holder205.ceh(this), this.titleLabel);
		Holder206.cej(Holder205.ceh(this), this.firstIdLabel);
		Holder206.cej(Holder205.ceh(this), this.nextButton);
		Holder206.cej(Holder205.ceh(this), this.instructionLabel);
		Holder206.cej(Holder205.ceh(this), this.secondIdTextBox);
		Holder206.cej(Holder205.ceh(this), this.firstIdTextBox);
		Holder206.cej(Holder205.ceh(this), this.secondIdLabel);
		Holder176.ccb(this, StringTableLoader.LookupString(26987));
		Holder207.cel(Holder205.ceh(this), this.OkButton, EmbeddedResources.GetInt32Value(1));
		Holder207.cel(Holder205.ceh(this), this.secondIdLabel, EmbeddedResources.GetInt32Value(1));
		Holder207.cel(Holder205.ceh(this), this.firstIdTextBox, EmbeddedResources.GetInt32Value(1));
		Holder207.cel(Holder205.ceh(this), this.secondIdTextBox, EmbeddedResources.GetInt32Value(1));
		Holder207.cel(Holder205.ceh(this), this.instructionLabel, EmbeddedResources.GetInt32Value(1));
		Holder207.cel(Holder205.ceh(this), this.nextButton, EmbeddedResources.GetInt32Value(1));
		Holder207.cel(Holder205.ceh(this), this.firstIdLabel, EmbeddedResources.GetInt32Value(1));
		Holder207.cel(Holder205.ceh(this), this.titleLabel, EmbeddedResources.GetInt32Value(1));
		Holder207.cel(Holder205.ceh(this), this.firstIdLinkLabel, EmbeddedResources.GetInt32Value(1));
		Holder207.cel(Holder205.ceh(this), this.spinner, EmbeddedResources.GetInt32Value(1));
		Holder207.cel(Holder205.ceh(this), this.stepLabel, EmbeddedResources.GetInt32Value(1));
		Holder207.cel(Holder205.ceh(this), this.stepOneLinkLabel, EmbeddedResources.GetInt32Value(1));
		Holder207.cel(Holder205.ceh(this), this.stepTwoLinkLabel, EmbeddedResources.GetInt32Value(1));
		Holder207.cel(Holder205.ceh(this), this.helpButton, EmbeddedResources.GetInt32Value(1));
		Holder207.cel(Holder205.ceh(this), this.clientCodeTextBox, EmbeddedResources.GetInt32Value(1));
		Holder177.ccd(this, EmbeddedResources.GetInt32Value(1) != 0);
		Holder293.clb(this);
	}

	internal static int ComputeSelector(int value)
	{
		int result;
		switch (value)
		{
		case 108:
			result = -18;
			break;
		case 112:
			result = -22;
			break;
		case 114:
			result = -41;
			break;
		case 115:
			result = -52;
			break;
		case 123:
			result = -23;
			break;
		default:
			result = -1;
			break;
		}
		return result;
	}
}
