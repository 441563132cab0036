// Something cards can be looked up from.
public interface ICardQuery
{
}
