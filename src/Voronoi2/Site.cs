/*
 * Pairs a coordinate point, created at construction, with an integer site number.
 */
namespace Voronoi2 {
	using System.Windows.Forms;
	using CamBam.Geom;

	public class Site{
		public Point coord;
		public int sitenbr;
		public Site(){
			this.coord = new Point();
		}
	}
}
