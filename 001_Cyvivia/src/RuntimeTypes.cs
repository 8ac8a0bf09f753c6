// Types that INamedValue.rt.cs names and no other file declares; nothing reads their members.
internal interface IContent {}
internal interface ITransform {}
internal interface IBrushPair2 {}
internal interface IVector {}
internal interface IStrokePair {}
internal interface IShapeCollection {}
internal interface IGeometryCollection {}
internal enum ClipState {}
internal enum ErrorCode2 {}
