namespace Rendania.Tutorial
{
    // A model whose texts fill the arguments of another text
    public interface ITextArgSource
    {
        string GetDescription();
        string GetDynamicText( int index );
    }
}
