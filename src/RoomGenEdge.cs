/// <summary>
/// A link between two room cells that CorridorGen turns into a corridor bone.
/// </summary>
public class RoomGenEdge {

	public CellGenCell room1;
	public CellGenCell room2;

	public RoomGenEdge(CellGenCell room1, CellGenCell room2) {
		this.room1 = room1;
		this.room2 = room2;
	}
}
