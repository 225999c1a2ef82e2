// $P recognizer: a rectangle (origin, size) for DataGestures' bounding boxes.
namespace PDollarGestureRecognizer
{
	public class PRect
	{
		public struct Size { public float width, height; }
		public Point origin;
		public Size size;

		public PRect(float x, float y, float width, float height)
		{
			origin = new Point(x, y, 0);
			size.width = width;
			size.height = height;
		}
	}
}
