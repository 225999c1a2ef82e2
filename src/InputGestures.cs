// The game scene's drawing input: InputCreate, named as GAME and Tutorial read it.
public class InputGestures : InputCreate {
}
