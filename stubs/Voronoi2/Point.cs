// Stand-in for the point class of the outside Voronoi2 library, which no package serves: Site.cs only creates one.
namespace Voronoi2 {
	public class Point {
	}
}
