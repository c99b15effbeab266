/*
 * Base recipe asset; with no grade, the grade description is empty.
 */
namespace Rendania.Model
{
    public abstract class RecipeModel : SO
    {
        public RecipeGradeModel grade;
        public ModelTag[] tags;

        public string GetGradeDescription() => grade == null ? "" : grade.description.Text;
    }
}
