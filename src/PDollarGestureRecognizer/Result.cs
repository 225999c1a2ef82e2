// $P recognizer: the class of the best template and its score.
namespace PDollarGestureRecognizer
{
	public struct Result
	{
		public string GestureClass;
		public float Score;
	}
}
