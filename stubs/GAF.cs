// Stand-in for the rest of the GAF animation plug-in: empty declarations of the types that
// src/GAF/Objects/IGAFObject.cs names. No job calls them.
namespace GAF.Core
{
	public class GAFBaseMovieClip { }
	public class GAFObjectsManager { }
	public class GAFRenderProcessor { }
}

namespace GAF.Data
{
	public class GAFObjectStateData { }
}

namespace GAF.Objects
{
	public interface IGAFObjectProperties { }
	public interface IGAFObjectSerializedProperties { }
}
