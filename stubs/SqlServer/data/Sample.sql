-- Sample database of the SQL Server stand-in (SQLite SQL): customers, their orders and the order
-- lines joined by foreign keys, a view over them, items of the other column types, and
-- descriptions and another property in sysdescriptions.
CREATE TABLE Customers (
    CustomerId int NOT NULL PRIMARY KEY,
    Name nvarchar(50) NOT NULL,
    Email nvarchar(100) NULL,
    IsActive bit NOT NULL,
    CreatedAt datetime NOT NULL
);

CREATE TABLE Orders (
    OrderId int NOT NULL PRIMARY KEY,
    CustomerId int NOT NULL REFERENCES Customers (CustomerId),
    OrderDate datetime NOT NULL,
    Amount decimal(18, 2) NOT NULL,
    Remark nvarchar(200) NULL
);

CREATE TABLE OrderLines (
    LineId bigint NOT NULL PRIMARY KEY,
    OrderId int NOT NULL REFERENCES Orders (OrderId),
    Product nvarchar(100) NOT NULL,
    Quantity int NOT NULL,
    Discount float NULL
);

CREATE TABLE Items (
    Id integer NOT NULL PRIMARY KEY,
    Weight real NULL,
    Note text NULL,
    Qty INTEGER NOT NULL,
    Code char(4) NOT NULL,
    Price money NULL,
    Picture varbinary(100) NULL,
    Small smallint NULL,
    Tiny tinyint NULL,
    Ref uniqueidentifier NULL
);

CREATE VIEW CustomerOrders AS
SELECT c.Name, o.OrderId, o.OrderDate, o.Amount
FROM Customers c JOIN Orders o ON o.CustomerId = c.CustomerId;

INSERT INTO Customers VALUES (1, '张三', 'zhangsan@example.com', 1, '2024-01-05 10:00:00');
INSERT INTO Orders VALUES (1, 1, '2024-02-01 09:30:00', 120.50, NULL);
INSERT INTO OrderLines VALUES (1, 1, 'Keyboard', 2, 0.1);
INSERT INTO Items VALUES (1, 1.5, 'Note', 3, 'A001', 9.99, x'0102', 7, 255, '3f2504e0-4f89-11d3-9a0c-0305e82c3301');

INSERT INTO sysdescriptions (tablename, columnname, value) VALUES
    ('Customers', NULL, '客户'),
    ('Customers', 'Name', '客户名称'),
    ('Orders', NULL, '订单'),
    ('Orders', 'OrderId', '订单编号'),
    ('Orders', 'CustomerId', '下单客户'),
    ('Orders', 'Amount', '金额'),
    ('OrderLines', 'Product', '商品');
INSERT INTO sysdescriptions (tablename, columnname, name, value) VALUES ('Orders', 'Amount', 'Format', '0.00');
