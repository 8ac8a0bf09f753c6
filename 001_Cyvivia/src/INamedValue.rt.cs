/*
 * Declares the internal contracts of a drawing and document-node model: shape interfaces handed
 * back by IDrawingSurface's draw, set and fill methods, indexed list interfaces over shapes, pens,
 * floats, strings and objects, node and table interfaces that expose System.Xml nodes and
 * elements, and enums for kinds, units, modes and states. Nothing here holds state or runs logic.
 * Large interfaces such as IDrawingSurface, IDrawingHolder and ILayoutA to ILayoutC are assembled
 * from the same small bases (ILocalizable, IOptionHolder, IResolver, IExtendedBox, IBoxPair), so
 * an implementer of one of them must supply every member of each base.
 */
#pragma warning disable 0108
#pragma warning disable 0114

/// <summary>
/// Value is typed object, so a value type comes back boxed and callers must cast it.
/// </summary>
internal interface INamedValue {
string Name {get;}
object Value{get;}
bool IsFlagged {get;}
}
/// <summary>
/// Values are explicit and contiguous from 0, so default(ChoiceKind) is Primary.
/// </summary>
internal enum ChoiceKind {
    Primary=0,
    Secondary=1,
    Tertiary=2
}
/// <summary>
/// Four separate IItemList properties, each indexed with int, unlike the uint and ulong lists
/// further down.
/// </summary>
internal interface IPartCollections {
    IItemList Header {get;}
    IItemList Footer {get;}
    IItemList Body {get;}
    IItemList Sidebar {get;}
}
internal interface ILocalizable {
    string XmlLang {get;set;}
    string LocalName {get;set;}
}
internal interface IOptionHolder {
    IToggle Options {get;}
}
/// <summary>
/// Resolve has the same result type as INodeTable.Resolve, but nothing here ties it to Provider;
/// whether one delegates to the other is up to the implementer.
/// </summary>
internal interface IResolver {
    INameValue Info {get;}
    INodeTable Provider {get;}
    INamedNode Resolve(string
        name);
}
/// <summary>
/// GetMargins, GetPadding and Fit all return ITransform, while GetBounds returns IMetrics with Top,
/// Right, Bottom and Left.
/// </summary>
internal interface IBoxPair {
    IContent Start {get;}
    IContent End {get;}
    IMetrics GetBounds();
    ITransform GetMargins();
    ITransform GetPadding();
    ITransform Fit(IContent
        index);
}
internal interface IExtendedBox : IBoxPair {
    IBrushPair2 Content {get;}
}
/// <summary>
/// IBoxPair is listed directly and again through IExtendedBox; C# merges the two, so each IBoxPair
/// member is implemented once. Besides its own members an implementer must supply every member of
/// ILocalizable, IOptionHolder, IResolver, IExtendedBox and IPartCollections.
/// </summary>
internal interface IDrawingSurface : ILocalizable, IOptionHolder, IResolver, IExtendedBox, IBoxPair, IPartCollections {
    IScaledValue Transform {get;}
    float GetScale();
    IVector CreateMatrix(float
        y);
    int GetAlpha(float
        x);
    ClipState GetClipState();
    /// <summary>
    /// Each drawing and setter method returns its own shape interface, and that return type, not
    /// the method name, fixes which properties the caller can set next: DrawLine yields ISizeShape
    /// with SizeWidth and SizeHeight, DrawRect yields IEllipseShape with RadiusX and RadiusY.
    /// </summary>
    ISizeShape DrawLine(float x, float y);
    IPositionShape DrawArc(float x, float y);
    IEllipseShape DrawRect(float x, float y);
    IOffsetShape DrawEllipse(float x, float y);
    ICurveShape DrawCurve(float x1, float y1, float x2, float y2, float x, float y);
    /// <summary>
    /// DrawCurve and DrawBezier take the same six floats, but ICurveShape names its points Start,
    /// End and Control while IPathShape uses X1 to Y3.
    /// </summary>
    IPathShape DrawBezier(float x1, float y1, float x2, float y2, float x, float y);
    IStrokeShape DrawRoundRect(float x2, float y2, float x, float y);
    IFillShape DrawPie(float x2, float y2, float x, float y);
    /// <summary>
    /// DrawText and DrawImage have identical parameter lists, but return IRectShape and
    /// IRoundedShape, which differ only in Angle versus Radius.
    /// </summary>
    IRectShape DrawText(float x, float y, float rx, float ry, float xar, bool laf, bool sf);
    IRoundedShape DrawImage(float x, float y, float rx, float ry, float xar, bool laf, bool sf);
    IRadiusShape SetLineWidth(float a);
    IScaleShape SetOpacity(float v);
    IWidthShape SetRotation(float v);
    IHeightShape SetScale(float a);
    IGradientShape FillRect(float x1, float y1, float x2, float y2);
    IShadowShape FillEllipse(float x1, float y1, float x2, float y2);
    /// <summary>
    /// MoveTo and LineTo both take dx and dy, yet return ILineShape and IPointShape respectively.
    /// </summary>
    ILineShape MoveTo(float dx, float dy);
    IPointShape LineTo(float dx, float dy);
}
/// <summary>
/// Every shape interface below extends this one, so any returned shape can be inspected through
/// Bounds, typed as ShapeKind, and ShapeName before casting to a specific interface.
/// </summary>
internal interface IShape {
    ShapeKind Bounds {get;}
    string ShapeName {get;}
}
internal interface IRectShape : IShape {
    float Left{get;set;}
    float Top{get;set;}
    float Right{get;set;}
    float Bottom{get;set;}
    float Angle{get;set;}
    bool IsVisible{get;set;}
    bool IsLocked{get;set;}
}
internal interface IRoundedShape : IShape {
    float Left{get;set;}
    float Top{get;set;}
    float Right{get;set;}
    float Bottom{get;set;}
    float Radius{get;set;}
    bool IsVisible{get;set;}
    bool IsLocked{get;set;}
}
internal interface ICurveShape : IShape {
    float StartX{get;set;}
    float StartY{get;set;}
    float EndX{get;set;}
    float EndY{get;set;}
    float ControlX{get;set;}
    float ControlY{get;set;}
}
internal interface IPathShape : IShape {
    float X1{get;set;}
    float Y1{get;set;}
    float X2{get;set;}
    float Y2{get;set;}
    float X3{get;set;}
    float Y3{get;set;}
}
internal interface IGradientShape : IShape {
    float ColorStart{get;set;}
    float ColorEnd{get;set;}
    float OffsetStart{get;set;}
    float OffsetEnd{get;set;}
}
internal interface IShadowShape : IShape {
    float OffsetX{get;set;}
    float OffsetY{get;set;}
    float BlurRadius{get;set;}
    float Spread{get;set;}
}
internal interface IStrokeShape : IShape {
    float StrokeWidth{get;set;}
    float DashOffset{get;set;}
    float MiterLimit{get;set;}
    float Opacity{get;set;}
}
internal interface IFillShape : IShape {
    float FillRed{get;set;}
    float FillGreen{get;set;}
    float FillBlue{get;set;}
    float FillAlpha{get;set;}
}
internal interface ILineShape : IShape {
    float LineStart{get;set;}
    float LineEnd{get;set;}
}
internal interface IPointShape : IShape {
    float PointX{get;set;}
    float PointY{get;set;}
}
internal interface IEllipseShape : IShape {
    float RadiusX{get;set;}
    float RadiusY{get;set;}
}
internal interface IRadiusShape : IShape {
    float Corner{get;set;}
}
internal interface IScaleShape : IShape {
    float Factor{get;set;}
}
internal interface IOffsetShape : IShape {
    float Dx{get;set;}
    float Dy{get;set;}
}
internal interface IWidthShape : IShape {
    float Width{get;set;}
}
internal interface IHeightShape : IShape {
    float Height{get;set;}
}
/// <summary>
/// Indexes with int, so a negative index compiles; IIndexedList, IItemCollection and IStringList
/// use uint and IObjectList ulong, so an index cannot move between them without conversion. Add,
/// Insert, Replace, RemoveAt and Remove return an IShape rather than void.
/// </summary>
internal interface IItemList {
    int NumberOfItems {get;}
    void Clear();
    IShape Add(IShape newItem);
    IShape GetItem(int index);
    IShape Insert(IShape newItem, int index);
    IShape Replace(IShape newItem, int index);
    IShape RemoveAt(int index);
    IShape Remove(IShape newItem);
}
internal interface ISizeShape : IShape {
    float SizeWidth{get;set;}
    float SizeHeight{get;set;}
}
internal interface IPositionShape : IShape {
    float PosX{get;set;}
    float PosY{get;set;}
}
internal interface IResourceHolder {
    INodeTable Resources {get;}
}
internal interface IPathProvider {
    /// <summary>
    /// GraphicsPath implements IDisposable, so a caller that keeps the returned path must agree
    /// with the implementer on who disposes it.
    /// </summary>
    System.Drawing.Drawing2D.GraphicsPath GetPath();
    void ResetPath();
}
internal interface IPointSource {
    /// <summary>
    /// Arrays are reference types, so writing into the returned array may change the implementer's
    /// points unless it hands out a copy.
    /// </summary>
    System.Drawing.PointF[] Points {get;}
    float GetPointX(int index);
    float GetPointY(int index);
}
/// <summary>
/// Mutable value type with six public float fields: assigning or passing it copies all six, so
/// changing a copy leaves the source untouched, and default(TransformMatrix) has every field at
/// zero.
/// </summary>
internal struct TransformMatrix {public float M11,M12,M21,M22,Dx,Dy;}

/// <summary>
/// Explicit values 0 to 18 with no gaps; Unknown is 0, which is also what an unassigned ShapeKind
/// field holds.
/// </summary>
internal enum ShapeKind {
    Unknown=0,
    Line=1,
    Rectangle=2,
    Ellipse=3,
    Curve=4,
    Path=5,
    Text=6,
    Image=7,
    Group=8,
    Polygon=9,
    Arrow=10,
    Star=11,
    Callout=12,
    Connector=13,
    Frame=14,
    Marker=15,
    Symbol=16,
    Brush=17,
    Pen=18
}
internal interface INamedNode {
    string NodeName {get;set;}
    AccessLevel NodeKind {get;}
}
internal interface IDocumentSource : INamedNode {
    ExportFormat Document {get;}
    IShapeTriple Links {get;}
    INamedBrush Entries {get;}
    void Open(string name);
    void OpenWithBase(string n, string prefixOrNamespaceURI);
    void OpenAs(ExportFormat type, string name, string prefixOrNamespaceURI);
}
/// <summary>
/// INamedNode is reached both directly and through IDocumentSource; its members are implemented
/// once for both.
/// </summary>
internal interface IDocumentWriter : IDocumentSource, INamedNode {
    ErrorCode2 Writer {get;}
    string OutputPath {get;}
    void Write(string type);
    void WriteAs(ErrorCode2 prefix, string name, string uri, string type);
}
/// <summary>
/// SetValue, GetNumber and SetText are keyed by FieldCode, so one accessor addresses many fields;
/// the four Get methods return string, IDocumentInfo, IShapeGroups and IShapeTriple views.
/// </summary>
internal interface INodeAccessor {
    FieldCode Key {get;}
    void SetValue(FieldCode varType, double value);
    double GetNumber(FieldCode varType);
    void SetText(FieldCode varType, string value);
    string GetState();
    IDocumentInfo GetHandle();
    IShapeGroups GetTarget();
    IShapeTriple GetRecord();
}
/// <summary>
/// Parent is an IRefNode, which extends IElementNode rather than INode, so walking upward leaves
/// the INode hierarchy, while Sibling stays within it.
/// </summary>
internal interface INode {
    IRefNode Parent {get;}
    INode Sibling {get;}
    ErrorCode Owner {get;}
    string Identifier {get;set;}
}
internal interface IChildNode : INode {
    string Label {get;set;}
}
/// <summary>
/// Size and the string indexer both use ulong. Find, Lookup and Translate map a string to a string,
/// whereas Resolve maps it to an INamedNode; Assign takes the namespace URI as its last argument.
/// </summary>
internal interface INodeTable {
    void Assign(string xlinkAttributeName, string value, string namespaceURI);
    string Find(string n);
    string Lookup(string n);
    INamedNode Resolve(string n);
    string Translate(string n);
    INode Root {get;}
    ulong Size {get;}
    string Path {get;set;}
    string this[ulong index] {get;}
}
internal interface IRootedNode : INode {
    INodeTable Table {get;}
}
/// <summary>
/// Parent2 is a separate member beside the inherited INode.Parent, both typed IRefNode, so an
/// implementer supplies both.
/// </summary>
internal interface IHierarchyNode : INode {
    IRefNode Parent2 {get;}
    ITextNode Children {get;}
    string Tag {get;}
}
/// <summary>
/// Seek and Connect match IRefNode's signatures exactly; a class implementing both interfaces
/// satisfies each pair with one public method unless it implements them explicitly.
/// </summary>
internal interface ILinkedNode : INode {
    void Seek(ulong n);
    ulong Connect(string m, ulong length);
    INodeIndex Links {get;}
    ITextNode Index {get;}
}
internal interface IReferenceNode : INode {
    INodeTable Table {get;}
    string Reference {get;set;}
}
/// <summary>
/// Contiguous explicit values from Title=0 to Offset=25.
/// </summary>
internal enum FieldCode { Title=0,Author=1,Date=2,Subject=3,Keywords=4,Creator=5,Producer=6,Status=7,Priority=8,Category=9,Version=10,Revision=11,Language=12,Region=13,Comment=14,Source=15,Target=16,Owner=17,Group=18,Role=19,Scope=20,Flag=21,Mode=22,Option=23,Limit=24,Offset=25}
internal interface INodeIndex {
    ulong Count {get;}
    INode this[ulong index] {get;}
}
/// <summary>
/// None is 0, so an unassigned ErrorCode reads as None.
/// </summary>
internal enum ErrorCode {
    None=0,
    NotFound=1,
    Denied=2,
    Invalid=3,
    Conflict=4,
    Timeout=5,
    Unavailable=6
}
internal interface INamedReference : INode {
    string Name {get;set;}
    INodeTable Table {get;}
}
internal interface IElementNode {
    ITextNode Content {get;}
    string Prefix {get;}
    string NamespaceUri {get;}
    IElementNode Parent {get;}
    System.Xml.XmlNode XmlNode {get;}
    bool IsEmpty {get;set;}
    string LocalName {get;}
}
/// <summary>
/// Index is settable here, unlike most node members; Parent, inherited from IElementNode, is an
/// IElementNode and is distinct from Target.
/// </summary>
internal interface IRefNode : IElementNode {
    void Seek(ulong n);
    ulong Connect(string m, ulong length);
    INodeIndex Index {get;set;}
    INode Target {get;}
}
/// <summary>
/// Both enums start at 0 (Draft, None), which is the value an unassigned field holds.
/// </summary>
internal enum WorkflowState { Draft=0,Submitted=1,Reviewing=2,Approved=3,Published=4,Archived=5,Deleted=6}
internal enum AccessLevel { None=0,Reader=1,Editor=2,Admin=3}
internal interface IHasNodeRoot {
    IElementList Root {get;}
}
/// <summary>
/// ResolveNode and INodeLookup.LookupNode share one parameter list and result type but live in
/// separate interfaces; only this one also carries Root.
/// </summary>
internal interface INodeResolver : IHasNodeRoot {
    INodeTable ResolveNode(System.Xml.XmlElement parent, string uri);
}
internal interface INodeLookup {
    INodeTable LookupNode(System.Xml.XmlElement parent, string uri);
}
/// <summary>
/// Has the same parameters as System.Xml.XmlNodeChangedEventHandler, so one method fits both,
/// though the two delegate types do not convert into each other.
/// </summary>
internal delegate void NodeChangedHandler(object src, System.Xml.XmlNodeChangedEventArgs args);
internal delegate void VoidHandler();
internal interface IDocumentInfo {
    string Title {get;}
    string Author {get;}
    string Subject {get;}
}
/// <summary>
/// Extends INamedNode, so the collection itself has NodeName and NodeKind; Count and the indexer
/// use ulong.
/// </summary>
internal interface INodeCollection : INamedNode {
    ulong Count {get;}
    INamedNode this[ulong index] {get;}
}
internal interface INodeFinder {
    IRefNode FindNode(string inputPath, string outputFlag);
}
internal interface IShapeGroups {
    INodeAccessor Primary {get;}
    INodeAccessor Secondary {get;}
    INodeAccessor Tertiary {get;}
    INodeAccessor Quaternary {get;}
}
internal interface IShapeTriple {
    INodeAccessor First {get;}
    INodeAccessor Second {get;}
    INodeAccessor Third {get;}
}
internal enum PaintMode {
    Solid=0,
    Gradient=1,
    Pattern=2,
    Texture=3
}
/// <summary>
/// Shares names and values 0 to 8 with PenWidthUnit, but 9 and 10 differ (Second and Minute here,
/// Ratio and Unitless there), so casting one enum to the other keeps the meaning only up to 8.
/// </summary>
internal enum UnitKind { Pixel=0,Point=1,Inch=2,Millimeter=3,Centimeter=4,Em=5,Percent=6,Degree=7,Radian=8,Second=9,Minute=10,Hour=11,Day=12,Week=13,Month=14}
internal interface IHasElement {
    IElementNode Element {get;}
}
/// <summary>
/// Length and the indexer use ulong, and the indexer returns a string rather than a char.
/// </summary>
internal interface ITextNode {
    void AppendText(string n);
    void PrependText(string l);
    ulong Length {get;}
    string Text {get;set;}
    string this[ulong index] {get;}
}
internal interface IElementList {
    ulong Count {get;}
    IElementNode this[ulong index] {get;}
}
internal interface IHasDrawing {
    INameValue Drawing {get;}
}
/// <summary>
/// Drawing comes from IHasDrawing and Drawing2 is declared here; both are INameValue but remain
/// separate members.
/// </summary>
internal interface IDrawingHolder : IHasDrawing,ILocalizable, IOptionHolder, IResolver, IExtendedBox, IBoxPair {
    INameValue Drawing2 {get;}
}
/// <summary>
/// Key and the unit argument of SetWeight and ClearWeight are DisplayMode values, not UnitKind or
/// PenWidthUnit.
/// </summary>
internal interface IValueEntry {
    DisplayMode Key {get;}
    double Value {get;set;}
    double Weight {get;set;}
    string Label {get;set;}
    void SetWeight(DisplayMode unitType, double valueInSpecifiedUnits);
    void ClearWeight(DisplayMode unitType);
}
internal interface IEntryPair {
    IValueEntry First {get;}
    IValueEntry Second {get;}
}
/// <summary>
/// IsOn keeps a setter even when IsReadOnly is true; whether writes are refused is left to the
/// implementer.
/// </summary>
internal interface IToggle {
    bool IsOn {get;set;}
    bool IsReadOnly {get;}
}
internal interface IUShortValue {
    ushort Code {get;set;}
    ushort Limit {get;}
}
internal interface ILongValue {
    long Amount {get;set;}
    long Capacity {get;}
}
internal interface IColorPair {
    IPenValue Foreground {get;}
    IPenValue Background {get;}
}
internal interface IColorPairSource {
    IIndexedList Primary {get;}
    IIndexedList Secondary {get;}
}
internal interface IScaledValue {
    double Scale {get;set;}
    double BaseScale {get;}
}
internal interface IBrushPair {
    IItemCollection Fill { get; }
    IItemCollection Stroke { get; }
}
internal interface IColorSet {
    IMetrics Fill {get;}
    IMetrics Outline {get;}
}
internal interface INameValue {
    string Name {get;set;}
    string DisplayName {get;}
}
internal interface IStyledElement : IHasDrawing, IOptionHolder {
    IColorPair Normal {get;}
    IColorPair Hover {get;}
}
internal interface IHasStyle {
    IColorSet Style {get;}
    IStrokePair Layout {get;}
}
internal interface INamedBrush {
    IItemCollection Brush {get;}
    string BrushName {get;set;}
}
/// <summary>
/// SetThickness and ClearThickness take a PenWidthUnit, unlike IValueEntry, which takes
/// DisplayMode.
/// </summary>
internal interface IPenValue {
    PenWidthUnit Pen {get;}
    double Value {get;set;}
    double Thickness {get;set;}
    string PenName {get;set;}
    bool IsSolid {get;}
    void SetThickness(PenWidthUnit unitType, double valueInSpecifiedUnits);
    void ClearThickness(PenWidthUnit unitType);
}
internal interface IIndexedList {
    uint NumberOfItems {get;}
    void Clear();
    IPenValue Add(IPenValue newItem);
    IPenValue GetItem(uint index);
    IPenValue Insert(IPenValue newItem, uint index);
    IPenValue Replace(IPenValue newItem, uint index);
    IPenValue RemoveAt(uint index);
    IPenValue Remove(IPenValue newItem);
    void SetName(string valueAsString);
}
/// <summary>
/// Items are object, so value types are boxed on Add, Insert and Replace, and indexes are ulong.
/// </summary>
internal interface IObjectList {
    ulong NumberOfItems {get;}
    void Clear();
    object Add(object newItem);
    object GetItem(ulong index);
    object Insert(object newItem, ulong index);
    object Replace(object newItem, ulong index);
    object RemoveAt(ulong index);
    object Remove(object newItem);
}
internal interface IFloatValue {
    float Value {get;set;}
}
internal interface IItemCollection {
    uint NumberOfItems {get;}
    void Clear();
    IFloatValue Add(IFloatValue newItem);
    IFloatValue GetItem(uint index);
    IFloatValue Insert(IFloatValue newItem, uint index);
    IFloatValue Replace(IFloatValue newItem, uint index);
    IFloatValue RemoveAt(uint index);
    IFloatValue Remove(IFloatValue newItem);
    void SetName(string valueAsString);
}
internal interface IMetrics {
    double Top {get;set;}
    double Right {get;set;}
    double Bottom {get;set;}
    double Left {get;set;}
}
internal interface IStringList {
    uint NumberOfItems {get;}
    void Clear();
#pragma warning disable 0108

    string Add(string newItem);
    string GetItem(uint index);
    string Insert(string newItem, uint index);
    string Replace(string newItem, uint index);
    string RemoveAt(uint index);
    string Remove(string newItem);
    /// <summary>
    /// Restoring 0108 here re-enables that warning for everything after this point, while 0114,
    /// disabled at the top of the file, stays off to the end.
    /// </summary>
    void SetName(string valueAsString);
#pragma warning restore 0108

}
internal interface IHasMode {
    ShadowMode Mode {get;set;}
}
/// <summary>
/// IModeHolder and IModeNode both take Mode from IHasMode and Style and Layout from IHasStyle, so
/// one class can implement both with a single set of those members.
/// </summary>
internal interface IModeHolder : IOptionHolder, IHasStyle, IHasMode {
    IStringList Items {get;}
}
internal interface IModeNode : IHasMode, IHasStyle {
    IShapeCollection Children {get;}
    IContent Parent {get;}
    string Name {get;}
    string Title {get;}
    string Summary {get;}
    string Description {get;}
}
/// <summary>
/// Values jump from Compact=1 to Wide=11; a cast such as (DisplayMode)5 compiles but has no name,
/// and Enum.IsDefined returns false for it.
/// </summary>
internal enum DisplayMode { Normal=0,Compact=1,Wide=11,Tall=12,Full=13}
internal enum ExportFormat {
    Pdf=0,
    Svg=1,
    Png=2,
    Html=3
}
internal enum ViewKind { Page=0,Outline=1,Thumbnail=2,Grid=3,Slide=4,Print=5}
internal enum LayerKind { Default=0,Content=1,Overlay=2,Guide=3,Annotation=4}
internal enum AlignKind { Left=0,Center=1,Right=2,Justify=3,Distribute=4}
internal enum BorderKind { None=0,Solid=1,Dashed=2,Dotted=3,Double=4,Groove=5}
internal enum CapKind { Flat=0,Round=1,Square=2,Butt=3,Triangle=4,Diamond=5,Arrow=6}
internal enum JoinKind {
    Miter=0,
    Bevel=1,
    Round=2,
    Limit=3
}
internal enum SpreadKind { Pad=0,Reflect=1,Repeat=2}
internal enum WrapKind {
    None=0,
    Word=1,
    Char=2
}
internal enum PenWidthUnit { Pixel=0,Point=1,Inch=2,Millimeter=3,Centimeter=4,Em=5,Percent=6,Degree=7,Radian=8,Ratio=9,Unitless=10}
internal enum FillKind {
    Solid=0,
    Linear=1,
    Radial=2
}
internal enum TextAlign {
    Start=0,
    Middle=1,
    End=2
}
internal enum ColorKind { Black=0,White=1,Red=2,Green=3,Blue=4,Cyan=5,Magenta=6,Yellow=7,Gray=8,Orange=9,Purple=10}
/// <summary>
/// Starts at 1 with no member for 0, so default(ScriptKind) and an unassigned field hold an unnamed
/// value.
/// </summary>
internal enum ScriptKind { Latin=1,Symbol=2}
/// <summary>
/// None is 0, the value of an unassigned ShadowMode.
/// </summary>
internal enum ShadowMode { None=0,Outer=1,Inner=2}
internal interface IHasAnchors {
    IGeometryCollection Start {get;}
    IGeometryCollection End {get;}
}
/// <summary>
/// ILayoutA, ILayoutB and ILayoutC share IDrawingHolder's bases except IHasDrawing, and add only
/// IColorPair properties: three here, four in each of the other two.
/// </summary>
internal interface ILayoutA : ILocalizable, IOptionHolder, IResolver, IExtendedBox, IBoxPair {
    IColorPair Header {get;}
    IColorPair Body {get;}
    IColorPair Footer {get;}
}
internal interface ILayoutB : ILocalizable, IOptionHolder, IResolver, IExtendedBox, IBoxPair {
    IColorPair North { get; }
    IColorPair South { get; }
    IColorPair East { get; }
    IColorPair West { get; }
}
internal interface ILayoutC : ILocalizable, IOptionHolder, IResolver, IExtendedBox, IBoxPair {
    IColorPair Top { get; }
    IColorPair Middle { get; }
    IColorPair Bottom { get; }
    IColorPair Baseline { get; }
}
