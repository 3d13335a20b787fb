/*
 * Registers CommentManager as the type the container resolves whenever ICommentManager is
 * requested.
 */
using Ellano.Dependency;
using Ellano.Platform.Comments.Managers;

namespace Ellano.Platform.Comments
{
    public class CommentDependencyProvider : IDependencyProvider
    {
		public void BuildContainer(IEllanoContainer container)
		{
			container.RegisterType<ICommentManager, CommentManager>();
		}
    }
}
