namespace Rendania.Model
{
    public interface IPickState
    {
        int Id { get; }
        int OptionsAmount { get; }
        PickStateType Type { get; }
    }
}
