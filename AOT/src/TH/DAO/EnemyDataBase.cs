/*
 * Enemy record database with no members beyond its generic base.
 */
namespace TH.DAO
{
    public class EnemyDataBase : ADataBase<EnemyDataBase, EnemyData>
    {
    }
}
