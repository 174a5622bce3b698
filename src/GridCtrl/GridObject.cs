namespace GridCtrl
{
	///<summary>
	/// <c>Abstract class GridObject</c> 
	/// The base class, от которого наследуются все остальные объекты.<br />
	///Grid <para />
	///|- Column[] <para />
	///|- Row[] <para />
	///    Cell[] 
	///</summary>
	public abstract class GridObject
	{
		///<summary>
		/// Размер объекта в пикселах.
		/// Это может быть ширина столбца, высота строки и т.п.
		///</summary>
		private int size;

		///<summary>
		/// Устанавливается в true для заголовков.<br /> 
		/// Например, для заголовка столбца, для заголовка строки и т.п.<br />
		/// Этот атрибут применяется для Cell'ов и Row'ов.
		///</summary>
		private bool isHeader;

		///<summary>
		/// Устанавливается в true для выделенных объектов.
		///</summary>
		private bool selected;

		///<summary>
		/// Устанавливается в false, если объект сетки скрыт.
		///</summary>
		private bool isVisible=true;

		///<summary>
		/// Устанавливается в true, если можно изменять размер
		/// объекта с помощью мыши, false - если размер изменять нельзя
		///</summary>
		private bool canResize=true;

		/// <summary>
		/// Leaves grid null; assign it before setting Selected or Size, because their setters call
		/// into grid.
		/// </summary>
		public GridObject()
		{
		}

		/// <summary>
		/// Binds the object to its owning grid. defaultSize is cast unchecked, so values above
		/// int.MaxValue become negative.
		/// </summary>
		public GridObject(Grid grid,uint defaultSize)
		{
			this.grid = grid;
			size = (int)defaultSize;
		}

		/// <summary>
		/// Определяет, выбран ли данный объект сетки или нет.
		/// </summary>
		/// <value></value>
		public bool Selected
		{
			get
			{
				return this.selected;
			}
			set
			{
				this.selected = value;
				// Only this object is repainted; the rest of the grid is left as it is.
				grid.Invalidate(this);
			}
		}

		/// <summary>
		/// Get – возвращает, можно ли изменить размер данного объекта или нет
		/// Set – задает, можно ли изменить размер данного объекта или нет
		/// </summary>
		/// <value></value>
		public bool CanResize
		{
			get
			{
				return this.canResize;
			}
			set
			{
				this.canResize = value;
			}
		}

		/// <summary>
		/// Используется для установки или проверки, является ли данный 
		/// объект заголовком или нет
		/// </summary>
		/// <value></value>
		public bool Header
		{
			get
			{
				return this.isHeader;
			}
			set
			{
				this.isHeader = value;
			}
		}
		
		/// <summary>
		/// Get – возвращает размер объекта сетки.
		/// Set – задает размер объекта сетки.
		/// </summary>
		/// <value></value>
		public virtual int Size
		{
			get
			{
				return this.size;
			}
			set
			{
				this.size = value;
				// A size change repaints the whole grid, then recomputes the scrollbars for the
				// changed extent.
				grid.Invalidate();
				grid.AdjustScrollbars();
			}
		}

		/// <summary>
		/// <c>Get</c> - возвращает, виден ли объект сетки.
		/// <c>Set</c> - показать/скрыть объект сетки.
		/// </summary>
		/// <value></value>
		public bool Visible
		{
			get
			{
				return this.isVisible;
			}
			set
			{
				// Visible and CanResize only store the flag; nothing is repainted here.
				this.isVisible = value;
			}
		}

		/// <summary>
		/// Абстрактный метод.<br />
		/// Возвращает тип объекта.
		/// </summary>
		/// <returns></returns>
		public abstract ObjectType GetObjectType();

		///<summary>
		/// Возможные типы объектов<br />
		///Grid, Column, Row, Cell
		///</summary>
		public enum ObjectType
		{
			/// <summary>
			///Grid - вся таблица
			///</summary>
			Grid = 0,

			/// <summary>
			///Column - столбец   
			///</summary>
			Column = 1,

			/// <summary>
			///Row - строка 
			///</summary>
			Row = 2,

			/// <summary>
			///Cell - отдельная ячейка
			///</summary>			
			Cell = 3
		};

		///<summary> 
		/// Какой Grid объекта пренадлежит
		///</summary> 
		public Grid grid;

		/// <summary>
		/// Определяет, вызывался ли метод Dispose.
		/// </summary>
		protected bool disposed;

		/// <summary>
		/// Корректно освобождает ресурсы
		/// </summary>
		/// <param name="disposeManagedResources"></param>
		protected virtual void Dispose(bool disposeManagedResources)
		{
		}

		/// <summary>
		/// Корректно освобождает ресурсы
		/// </summary>
		public void Dispose()
		{
			// Subclasses release their resources in Dispose(bool); finalization is suppressed
			// afterwards.
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}

	}
}
