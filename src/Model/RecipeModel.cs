namespace Rendania.Model
{
    public abstract class RecipeModel : SO
    {
        public RecipeGradeModel grade;
        public ModelTag[] tags;
    }
}
